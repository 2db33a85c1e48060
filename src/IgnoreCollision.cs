using UnityEngine;

public class IgnoreCollision : MonoBehaviour
{
    public Collider[] theColliders;

    // Start is called before the first frame update
    void Start()
    {
        //For my buttons so they dont go all crazy ! Allows you not to bounce between the moveable pink block
        for(int i = 0; i < theColliders.Length; i++)
        {
            // Null entries in the array are skipped; each listed collider stops hitting this
            // object's first collider.
            if(theColliders[i])
            {
                Physics.IgnoreCollision(theColliders[i].GetComponent<Collider>(), GetComponent<Collider>());
            }
        }
    }

  
}
