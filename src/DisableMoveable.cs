using UnityEngine;

public class DisableMoveable : MonoBehaviour
{
    //BOXES CRASH INTO US UNMOVED ONES, which prevents tagging, this is the fix for that
    void OnTriggerEnter(Collider hit)
    {
        if(hit.tag != "Player" )
        {
            // Any non-player object entering this zone loses its tag, so tag checks elsewhere no
            // longer match it.
            hit.tag = "Untagged";
        }
    }
}
