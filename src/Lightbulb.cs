using UnityEngine;

public class Lightbulb : MonoBehaviour
{

	public AudioClip switchSound;
    AudioSource sound;

    public Material bulbColorOff;
    public Material bulbColorOn;

    GameEngine engine;
    public bool turnedOn;
    public string theColor = "BLUE";

    //Renderer of the child bulb, its material shows the state
    Renderer lightBulb;
    Animator anim;

    // Use this for initialization, settng defaults based on GameEngines
    //For GameEngine to work happens super early btw
    void Awake()
    {
        sound = GetComponent<AudioSource>();
        lightBulb = transform.Find("Bulb").GetComponent<Renderer>();
        engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();
        anim = GetComponent<Animator>();

        // A colour other than BLUE, GREEN or RED leaves turnedOn as it was set on the component.
        if (theColor.ToUpper() == "BLUE")
        {
            turnedOn = engine.blueBulb;
        }

        else if(theColor.ToUpper() == "GREEN")
        {
            turnedOn = engine.greenBulb;
        }

        else if(theColor.ToUpper() == "RED")
        {
            turnedOn = engine.redBulb;
        }

        if(turnedOn)
        {
            lightBulb.material = bulbColorOn;
            anim.Play("SwitchOn");
        }

        else
        {
            lightBulb.material = bulbColorOff;
            anim.Play("SwitchOff");
        }

      
       
    }

    //Recalculate after we turn off or on a light switch to animate and check from GameEngine.cs
    void CheckLights()
    {
        if (theColor.ToUpper() == "BLUE")
        {
            turnedOn = engine.blueBulb;
        }

        else if (theColor.ToUpper() == "GREEN")
        {
            turnedOn = engine.greenBulb;
        }

        else if (theColor.ToUpper() == "RED")
        {
            turnedOn = engine.redBulb;
        }

        if (turnedOn)
        {
            lightBulb.material = bulbColorOn;
            anim.Play("SwitchOn");
        }

        else
        {
            lightBulb.material = bulbColorOff;
            anim.Play("SwitchOff");
        }

       
    }

    void OnTriggerEnter (Collider Hit)
    {
        if(Hit.tag == "Player")
        {
            //Get our light bulbs and on and off the results
            engine.TurnedOnLightbulb(theColor.ToUpper());
            sound.PlayOneShot(switchSound);
        }
    }
}
