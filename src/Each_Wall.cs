/*
 * Moves a spawned wall toward the player while the game plays, lifts it away during a reset, and
 * turns it into a crash effect when the player touches it.
 */
using UnityEngine;

public class Each_Wall : MonoBehaviour
{
    public Game_Drone _Game_Drone;

    public GameObject _goWallCase;
    public Transform _trWallCase;
    public GameObject _goWallCrash;

    private void Start()
    {
        
    }

    void Update()
    {
        Update_Move();
        Update_Destroy();
    }

    void Update_Move()
    {
        if (_Game_Drone._bPlay == false)
            return;

        _trWallCase.Translate(0f, 0f, -Time.deltaTime * 5f);
        if (_trWallCase.localPosition.z < -5100f)
        {
            Destroy(_goWallCase);
        }
    }

    void Update_Destroy()
    {
        if(_Game_Drone._bReset)
        {
            // While the game's reset flag is set, the wall rises at 12 units per second and is
            // removed above y 2500.
            _trWallCase.Translate(0f, Time.deltaTime * 12f, 0f);
            if (_trWallCase.localPosition.y > 2500f)
            {
                Destroy(_goWallCase);
            }
        }
    }

    /// <summary>
    /// The crash effect and removal happen on every player contact, but only a contact during play
    /// ends the run through Crash.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            GameObject go = Object.Instantiate(_goWallCrash);
            go.transform.parent = _goWallCase.transform.parent;
            go.transform.localPosition = _goWallCase.transform.localPosition;
            go.transform.localScale = Vector3.one;

            Destroy(_goWallCase);

            if (_Game_Drone._bPlay == false)
                return;

            _Game_Drone.Crash();
        }
    }
}
