using UnityEngine;

/// <summary>
/// Moves toward endPoint on one axis plus z, then jumps back to startPoint, which loops the motion.
/// </summary>
public class ConveyerBelt : MonoBehaviour
{

    //The distance between our start and finish locations
    private float dist;

    public float moveSpeed = 5f;

    //Where we decide to go from start to finish or finish to start 
    public Transform startPoint;
    public Transform endPoint;

    public bool horizontal = true; 

    void Update ()
    {
        //if we are going horizontal our dist is this
        if (horizontal)
        {
            dist = Vector3.Distance(transform.position, new Vector3(endPoint.position.x, transform.position.y, endPoint.position.z));
        }

        //Otherwise it is this, the reason i check for this is because if i dont the robot doesnt know who to travel to when we set it to horizontal
        else
        {
            // In vertical mode x is kept, so only y and z close in on the end point.
            dist = Vector3.Distance(transform.position, new Vector3(transform.position.x, endPoint.position.y, endPoint.position.z));
        }

        //If we are not where we are supposed to be then move towards, this creates a nice looping effect
        if(dist > 0.1f)
        {
            if (horizontal)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(endPoint.position.x, transform.position.y, endPoint.position.z), moveSpeed * Time.deltaTime);
            }

            else
            {
                //As you can tell there is a few changes in what we say is our x and y pos
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, endPoint.position.y, endPoint.position.z), moveSpeed * Time.deltaTime);
            }
        }
        else
        {
            //If we get to our final destination then we are sent back to our original position
            if (horizontal)
            {
                // The reset is a snap to the start, not a travel back, so movement runs one way
                // only.
                transform.position = new Vector3(startPoint.position.x, transform.position.y, startPoint.position.z);
            }
            
            else
            {
                transform.position = new Vector3(transform.position.x, startPoint.position.y, startPoint.position.z);
            }
            
        }
    }
}
