/*
 * Eases the camera pitch toward 40 degrees while this trigger overlaps a collider tagged Wall, and
 * back toward 0 after leaving. The easing pauses whenever the maze cube stops.
 */
using UnityEngine;

public class Game_Maze_Camera : MonoBehaviour
{
    public Game_Maze_Cube _Game_Maze_Cube;

    public Transform _trCam;
    float _fAngle;
    float _fCurAngle;

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Wall")
        {
            _fAngle = 40;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Wall")
        {
            _fAngle = 0;
        }
    }

    void Update()
    {
        _trCam.localEulerAngles = new Vector3(_fCurAngle, _trCam.localEulerAngles.y, 0);

        if (!_Game_Maze_Cube._bIsMove)
        { 
            return;
        }

        _fCurAngle += (_fAngle - _fCurAngle) * Time.deltaTime;
    }
}
