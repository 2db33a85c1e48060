using UnityEngine;

public class Bounce : MonoBehaviour
{
    public float vertical;

    private Vector3 movementVector;

    public float moveSpeed= 10f;
    public float horizontal = 10f;

    void Update ()
    {
        movementVector = new Vector3(horizontal, vertical, 0f);
        // The target is always one movement vector ahead, so the block moves at moveSpeed along
        // that direction each frame and never arrives.
        transform.position =  Vector3.MoveTowards(transform.position, transform.position + movementVector, moveSpeed * Time.deltaTime); 

    }

    /// <summary>
    /// The direction reverses on untagged triggers, or on coloured blocks only while their renderer
    /// is on, so hidden blocks of the current colour are passed through.
    /// </summary>
    void OnTriggerEnter(Collider hit)
    {
        //I HAD TO PUT THIS IN PLACE OTHERWISE UP DOWN MOVEABLE BLOOCKS WERE BOUNCING
        if(hit.tag =="Color" && hit.GetComponent<Renderer>().enabled || hit.tag == "Untagged")
        {
            horizontal = horizontal * -1;
            vertical = vertical * -1;
        }
    }

}
