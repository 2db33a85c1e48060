/*
 * Animates a flickering texture and ends the game when the player touches it.
 */
using UnityEngine;

public class Static : MonoBehaviour {

    GameEngine engine;
    Renderer theStatic;
    public bool visible = true;

    // Use this for initialization
    void Start () {
        engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();
        theStatic = GetComponent<Renderer>();
        // Change reschedules itself every 0.1 s through Invoke, so the random texture offset keeps
        // jumping, but only if visible was true at Start.
        if (visible == true)
        {
            Change();
        }
    }

    void Change()
    {
        float theX = Random.Range(0f, 1f);
        float theY = Random.Range(0f, 1f);

        theStatic.material.mainTextureOffset = new Vector2(theX, theY);

        Invoke("Change", 0.1f);
        
    }

    void OnTriggerStay(Collider hit)
    {
        if (hit.tag == "Player")
        {
            // Invincibility protects only in this trigger path; the player is hidden only when
            // visible is true, but camera control stops and GameOver runs either way.
            if (hit.GetComponent<PlayerControls>().invincible == false)
            {
                if (visible == true)
                {
                    hit.gameObject.SetActive(false);
                }
                Camera.main.GetComponent<CameraControls>().enabled = false;
                engine.GameOver();
            }
        }
    }

    /// <summary>
    /// A solid collision ends the game without checking invincibility or visible.
    /// </summary>
    void OnCollisionEnter(Collision hit)
    {
        if (hit.collider.tag == "Player")
        {
            hit.gameObject.SetActive(false);
            Camera.main.GetComponent<CameraControls>().enabled = false;
            engine.GameOver();
        }
    }
}
