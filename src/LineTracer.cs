/*
 * Snaps this object's heading to the nearest quarter turn and moves it onto the line point it last
 * entered, returning the chosen direction; OnTriggerEnter keeps that point current.
 */
using UnityEngine;

public class LineTracer : MonoBehaviour
{
    public EachLinePoint _ePointScr;
    ECompass _eDirection;

    // Get Ready_Direction
    public ECompass Check_Direction()
    {
        // For example a yaw of 100 falls in the East band and is snapped to 90; 350 and 20 both
        // become North.
        if (transform.localEulerAngles.y > 315 || transform.localEulerAngles.y <= 45) // Check Angle North
        {
            _eDirection = ECompass.NORTH;
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else if (transform.localEulerAngles.y > 45 && transform.localEulerAngles.y <= 135) // Check Angle East
        {
            _eDirection = ECompass.EAST;
            transform.localEulerAngles = new Vector3(0, 90, 0);
        }
        else if (transform.localEulerAngles.y > 135 && transform.localEulerAngles.y <= 225) // Check Angle South
        {
            _eDirection = ECompass.SOUTH;
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else if (transform.localEulerAngles.y > -225 && transform.localEulerAngles.y <= 315) // Check Angle West
        {
            _eDirection = ECompass.WEST;
            transform.localEulerAngles = new Vector3(0, -90, 0);
        }
        else // Default Angle North
        {
            _eDirection = ECompass.NORTH;
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        // Needs _ePointScr set by an earlier trigger contact.
        transform.position = _ePointScr.gameObject.transform.position;
        return (_eDirection);
    }

    // Check Cross
    void OnTriggerEnter(Collider other)
    {
        // Takes whichever collider was entered last; if it has no EachLinePoint, the field becomes
        // null.
        this._ePointScr = other.gameObject.GetComponent<EachLinePoint>();
    }
}
