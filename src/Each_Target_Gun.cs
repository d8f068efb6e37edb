/*
 * Sends a target across the view from a random side at a random height and speed, then removes it.
 */
using UnityEngine;

public class Each_Target_Gun : MonoBehaviour
{
    public float _fMove;
    public float _fDirection = 1f;
    public float _fSpeed = 1000f;

    private void Start()
    {
        int r = Random.Range(0, 2);
        if (r == 0)
        {
            _fDirection = 1f;
        }
        else
        {
            _fDirection = -1f;
        }

        float r2 = Random.Range(-1400f, 1400f);
        _fSpeed = Random.Range(500f, 2000f);
        transform.localPosition = new Vector3(3500f * _fDirection, r2, 3000f);
        transform.localScale = Vector3.one * 300f;
    }

    void Update()
    {
        _fMove += Time.deltaTime * _fSpeed;
        // x starts at 3500 times the direction and moves toward the other side; with direction 1,
        // after 7000 units x reaches -3500 and the object is destroyed.
        transform.localPosition = new Vector3(3500f * _fDirection + _fMove * -_fDirection, transform.localPosition.y, transform.localPosition.z);

        if(_fMove > 7000f)
        {
            Destroy(gameObject);
        }
    }
}
