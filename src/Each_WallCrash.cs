/*
 * Removes its own object two seconds after it starts.
 */
using UnityEngine;

public class Each_WallCrash : MonoBehaviour
{
    private void Start()
    {
        Invoke("Destroy", 2f);
    }

    void Destroy()
    {
        Destroy(gameObject);

    }
}
