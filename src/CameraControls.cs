/*
 * Each frame snaps the camera onto the player's position while keeping its own depth. Either lock
 * holds one axis fixed so the camera follows only the other.
 */
using UnityEngine;

public class CameraControls : MonoBehaviour
{
    public GameObject thePlayer;
    Vector3 movePos;

    public bool lockX;
    public bool lockY;
    private float smoothSpeed = 5f;

    // Update is called once per frame
    void Update()
    {
        // lockY is tested first, so with both locks set the camera still follows the player on x.
        if(lockY)
        {
            movePos = new Vector3(thePlayer.transform.position.x, transform.position.y, transform.position.z);
        }

        else if(lockX)
        {
            movePos = new Vector3(transform.position.x, thePlayer.transform.position.y, transform.position.z);
        }

        else
        {
            movePos = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, transform.position.z);
        }
        
        transform.position = movePos;
    }
}
