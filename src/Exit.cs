using UnityEngine;

public class Exit : MonoBehaviour
{
    //Sounds
    public AudioClip open;
    public AudioClip close;
    AudioSource sound;
    Animator anim;

    //Monitor if level is over
    GameEngine engine;
    public GameObject player;

    public bool isStart = true;
    Material theDoor;
    float offset;
    float offsetSpeed = 0.5f;

    void Awake ()
    {
        //When we exit the level we disable the player to make it so they can't play once the door is locked & we show this 1 second later
        player = GameObject.FindGameObjectWithTag("Player");
        // Accessing material makes a per-instance copy, so scrolling the texture offset affects
        // only this door.
        theDoor = GetComponentInChildren<Renderer>().material;
        
    }

	void Start ()
    {
       
        sound = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();
       
        //!!!!!IMPORTANT!!!!! prevents bug for touching that circle on the bottom
        player.SetActive(false);

        anim.enabled = false;

        //Wait one second before starting the level
        Invoke("StartLevel", 1);
    }

    void Update ()
    {
        offset += offsetSpeed * Time.deltaTime;

        theDoor.mainTextureOffset = new Vector2(0, offset);

    }

    /// <summary>
    /// Every Exit in the scene hides the player in Start, but only the isStart door brings it back.
    /// </summary>
    void StartLevel()
    {
        //Allow animator to play
        anim.enabled = true;

        //Were we spawn in or leave, who did we inherit exit from ? 
        if(!isStart)
        {
           anim.Play("Open");
        }
            
        else
        {
                sound.PlayOneShot(open);
                anim.Play("Door Open");
                // The start door opens, reactivates the player after 0.5 seconds, then plays the
                // close sound 1.5 seconds later.
                Invoke("SpawnPlayer", 0.5f);
        }


        
        
    }

    void SpawnPlayer()
    {
        //Spawn the player and slam the door later
        player.SetActive(true);
        Invoke("Closed", 1.5f);
   
    }

    //After the player has spawned close the door so they cant jump out
    void Closed()
    {

            sound.PlayOneShot(close);
    }


    void OnTriggerEnter (Collider entered)
    {
        if(entered.tag == "Player")
        {
            //laod victory menu when we enter
            sound.PlayOneShot(close);
            anim.Play("Close");

           //Player cant play anymore since level is complete
            player.SetActive(false);
            // LevelComplete scores and saves the level, so each trigger entry counts it again.
            engine.LevelComplete();

        }
    }

}
