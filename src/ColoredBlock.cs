using UnityEngine;

/// <summary>
/// A block tagged Color or Moveable that the engine hides or shows when the scene colour matches
/// startingColor.
/// </summary>
public class ColoredBlock : MonoBehaviour
{
    public string startingColor = "RED";
    public bool isVisible = true;

    public Material normal;
    public Material hidden;
    public bool stayOn;


    Renderer rend;

    //Get our renderer before anything calls Switch
    private void Awake()
    {
        rend = GetComponent<Renderer>();
    }

    //Sent by the engine when the current color changes
    public void Switch(bool what)
    {
        //Flip their renderer visable to each other
        isVisible = what;

        // stayOn blocks are never made invisible; they swap to the hidden material and back to
        // normal instead.
        if (isVisible)
        {
            //Check if we even have a renderer, otherwise this will fail and explode
            if (rend)
            {
                rend.enabled = true;

                if(stayOn)
                {
                    rend.material = normal;
                }
            }

        }
        else
        {
            if (rend)
            {
                if(!stayOn)
                {
                    rend.enabled = false;
                }
                else
                {
                    rend.material = hidden;
                }
            }
        }
    }

    void OnTriggerEnter(Collider hit)
    {
        if (hit.tag == "Player")
        {
            // The same message is sent on both enter and exit, so the player's Protected handler
            // runs once per crossing.
            hit.SendMessage("Protected");
        }
    }

    void OnTriggerExit(Collider left)
    {
        if (left.tag == "Player")
        {
            left.SendMessage("Protected");
        }
    }
}
