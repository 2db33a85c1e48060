using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs one level: bulb colour state, block visibility, timer, stars, lives, ads and menu buttons.
/// </summary>
public class GameEngine : MonoBehaviour
{

    public Sprite oneStar;
    public Sprite twoStar;
    public Sprite threeStar;

    Text livesLeft;

    GameObject adWindow;

    //Things we want to update on the gameover, win screen
    Text prismsCollected;
    Text finalTime;
    GameObject restartTooltip;

    //Title of level in the pause menu
    Text levelIndicator;

    //Star image shown on the win screen
    Image theStars;

    //Sounds
    public AudioClip buttons;
    public AudioClip collectedSound;
    public AudioClip death;
    public AudioClip victory;
    AudioSource sound;

    //Fade to black etc
    public Image screen;
    GameObject pauseMenu;

    //Monitor which light bulbs we collect to determine which colors to use
    public bool blueBulb;
    public bool redBulb;
    public bool greenBulb;

    //Are we restarting the level ? Load AD
    bool restartingLevel;

    //Coloring The Colors
    public Color red;
    public Color cyan;
    public Color yellow;
    public Color green;
    public Color blue;
    public Color purple;
    public Color white;
    public Color black;

    //List of switches
    GameObject[] switches;

    //Collect all our colored blocks
    public GameObject[] theColoredBlocks;

    //Get all our moveable blocks
    public GameObject[] theMoveableBlocks;

    Camera theCamera;

    //The current color in the game - Black is based if we get a yellow bulb ONLY etc
    public Color currentColor = Color.blue;
    public string currentColorName = "BLUE";

    public PlayerControls thePlayer;

    //monitor if the level is complete  monitor if they lost, monitor if they paused, etc
    //Also prevents damage to the player from irregular spawning for some reason when we complece a level 
    public bool levelComplete;
    public bool gameOver;
    public bool pausedGame;

    bool winButtonsReady;

    //Stationary camera/UI and buttons to menu and such
    GameObject gameControls;

    //Just manage our animations with the lerp
    public GameObject buttonsWin;
    public GameObject buttonsLose;
    public GameObject titleWin;
    public GameObject titleLose;
    public GameObject pos;

    //Keep track of prisms in the current scene
    public int collected;
    public int maxCollected;
    GameObject[] prisms;

    float smoothSpeed = 3.0f;

    //Timer - keep track of how long we took + best time to beat for a 3rd star
    public float seconds;
    public float secondsToBeat = 15;
    Text secondTracker;

    public int starsEarned;

    //Save info
    SaveInfo info;

    float height;
    float yCenter;
    /// <summary>
    /// UI is found by name in Awake, before Lightbulb.Awake reads the bulb flags and before other
    /// Start methods run.
    /// </summary>
    void Awake()
    {

        prismsCollected = GameObject.Find("Final Count").GetComponent<Text>();
        finalTime = GameObject.Find("Final Time").GetComponent<Text>();
        livesLeft = GameObject.Find("Lives Left").GetComponent<Text>();

        //Keep an eye on all our prisms, determine max
        prisms = GameObject.FindGameObjectsWithTag("Prism");
        // The prism total is fixed at scene load, so later-spawned prisms are not counted toward
        // the third star.
        maxCollected = prisms.Length;

        //Save info keep into game
        info = GameObject.Find("SaveInfo").GetComponent<SaveInfo>();

        //Determine when to stop the timer
        secondTracker = GameObject.Find("Timer").GetComponentInChildren<Text>();

        gameControls = GameObject.Find("Controls");
        gameControls.SetActive(true);

        
        theColoredBlocks = GameObject.FindGameObjectsWithTag("Color");
        theMoveableBlocks = GameObject.FindGameObjectsWithTag("Moveable");

        theStars = GameObject.Find("Stars").GetComponent<Image>();

        adWindow = GameObject.Find("Ad Window");
        // The ad window is hidden only after it has been found, since Find skips inactive objects.
        adWindow.SetActive(false);
    }

    void Start()
    {
        restartTooltip = GameObject.Find("Restart Tooltip");
        // The tooltip is found before it is hidden, since Find cannot locate inactive objects.
        restartTooltip.SetActive(false);

        height = 25f;
        // The tooltip bobs about its starting y; height 25 gives a swing of plus or minus 12.5
        // units.
        yCenter = restartTooltip.transform.position.y;

        levelIndicator = GameObject.Find("Level Indicator").GetComponent<Text>();
        // The level title is the build index, so the scene order in the build settings sets the
        // level numbers.
        levelIndicator.text = "LEVEL " + SceneManager.GetActiveScene().buildIndex.ToString();

        livesLeft.text = info.lives.ToString();


        sound = GetComponent<AudioSource>();
        sound.PlayOneShot(buttons);

        switches = GameObject.FindGameObjectsWithTag("Switch");

        pauseMenu = GameObject.Find("Pause Menu");
        pauseMenu.SetActive(false);

        FadeOver();

        theCamera = Camera.main;

        //Determine from bulbs our current gameColor + how they are rendered in the game
        if(blueBulb && !redBulb && !greenBulb)
        {
            currentColor = blue;
            currentColorName = "BLUE";
            
        }

        else if(redBulb && !blueBulb && !greenBulb)
        {
            currentColor = red;
            currentColorName = "RED";
        }

        else if(greenBulb && !redBulb && !blueBulb)
        {
            currentColor = green;
            currentColorName = "GREEN";

        }

        else if(blueBulb && redBulb && !greenBulb)
        {
            currentColor = purple;
            currentColorName = "PURPLE";
        }

        else if(redBulb && greenBulb && !blueBulb)
        {
            currentColor = yellow;
            currentColorName = "YELLOW";
        }

        else if(greenBulb && blueBulb && !redBulb)
        {
            currentColor = cyan;
            currentColorName = "CYAN";
        }

        else if(blueBulb && redBulb && greenBulb)
        {
            currentColor = white;
            currentColorName = "WHITE";
        }

        else if(!blueBulb && !redBulb && !greenBulb)
        {
            currentColor = black;
            currentColorName = "BLACK";
        }

        //Apply color
        theCamera.backgroundColor = currentColor;

        //Similarily color colored blocks based on light bulbs
        //For coded blocks we use this, remember def tag !!
        for (int i = 0; i < theColoredBlocks.Length; i++)
        {

            //Determine which block matches the current color
            if (theColoredBlocks[i].GetComponent<ColoredBlock>().startingColor.ToUpper() == currentColorName.ToUpper())
            {
                //Disable collider
                Collider[] cols = theColoredBlocks[i].GetComponents<Collider>();
                foreach (Collider col in cols)
                {
                    col.enabled = false;
                }

                //Send color
                theColoredBlocks[i].SendMessage("Switch", false);
            }

            //Otherwise keep all other blocks on
            else
            {
                Collider[] cols = theColoredBlocks[i].GetComponents<Collider>();
                foreach (Collider col in cols)
                {
                    col.enabled = true;
                }

                theColoredBlocks[i].SendMessage("Switch", true);
            }
        }

        //Similarily color moveable blocks based on light bulbs
        //A bit different than colored blocks
        //For movealbe red blocks etc
        for (int i = 0; i < theMoveableBlocks.Length; i++)
        {
            //Determine ALL our blocks matching the current color
            if (theMoveableBlocks[i].GetComponent<ColoredBlock>().startingColor.ToUpper() == currentColorName.ToUpper())
            {
                Collider[] cols = theMoveableBlocks[i].GetComponents<Collider>();
                foreach (Collider col in cols)
                {
                    //we want to keep those on top of buttons this is a fix
                    if(theMoveableBlocks[i].GetComponent<ColoredBlock>().stayOn == false)
                    {
                        col.enabled = false;

                    }

                    else
                    {
                        col.isTrigger = true;
                    }

                }

                //disable the colliders , for things sitting on top of buttons, we actaully just wont have a boundary for our blocks i.e we go THROUGH THEM
                theMoveableBlocks[i].SendMessage("Switch", false);

                
                //Prevent Fall and Player transitions
                if(theMoveableBlocks[i].GetComponent<Rigidbody>())
                {
                    // Gravity is off while hidden so a block with disabled colliders does not fall
                    // through the floor.
                    theMoveableBlocks[i].GetComponent<Rigidbody>().useGravity = false;
                }

            }

            //Otherwise keep all other moveables on
            else
            {
                Collider[] cols = theMoveableBlocks[i].GetComponents<Collider>();
                foreach (Collider col in cols)
                {
                    //again, we want to keep those on top of buttons, otherwise we would fall threw the world
                    if (theMoveableBlocks[i].GetComponent<ColoredBlock>().stayOn == false)
                    {
                        col.enabled = true;
                    }

                    else
                    {
                        // This restores solid collision only for stayOn blocks; other blocks were
                        // re-enabled above.
                        col.isTrigger = false;
                    }
                }

                theMoveableBlocks[i].SendMessage("Switch", true);

                //Enable Fall and Player transitions
                if (theMoveableBlocks[i].GetComponent<Rigidbody>())
                {
                    theMoveableBlocks[i].GetComponent<Rigidbody>().useGravity = true;
                }
            }
        }

        //Animate our lights
        for(int i = 0; i < switches.Length; i++)
        {
            // Every Switch-tagged object must handle CheckLights, or SendMessage logs an error.
            switches[i].SendMessage("CheckLights");
        }


    }

    private void Update()
    {
        //Determine if we won or not
        //This sets the buttons to be visable on top of the title screen
        if (levelComplete)
        {
            gameControls.SetActive(false);

            // Lerp only gets close and never reaches the target exactly, so this keeps running
            // every frame after the win.
            if (buttonsWin.transform.position != pos.transform.position && winButtonsReady)
            {
                buttonsWin.transform.position = Vector3.Lerp(buttonsWin.transform.position, pos.transform.position, smoothSpeed * Time.deltaTime);
            }

            if (titleWin.transform.position != pos.transform.position)
            {
                titleWin.transform.position = Vector3.Lerp(titleWin.transform.position, pos.transform.position, smoothSpeed * Time.deltaTime);
            }
        }

        //Determine if we lost or not
        //This sets the buttons to be visable on top of the title screen, the text is really the only difference
        else if (gameOver)
        {
            gameControls.SetActive(false);

            if (buttonsLose.transform.position != pos.transform.position)
            {
                buttonsLose.transform.position = Vector3.Lerp(buttonsLose.transform.position, pos.transform.position, smoothSpeed * Time.deltaTime);
            }

            if (titleLose.transform.position != pos.transform.position)
            {
                titleLose.transform.position = Vector3.Lerp(titleLose.transform.position, pos.transform.position, smoothSpeed * Time.deltaTime);
            }
        }

        else
        {
            //IF we are playing , keep track of seconds
            if (seconds < 999.9f)
            {
                seconds += Time.deltaTime;
                // While paused, deltaTime is zero, so the timer stops too.
                secondTracker.text = seconds.ToString("f1") + "s";
            }

            else
            {
                seconds = 999.9f;
                secondTracker.text = "999.9s";
            }

            
        }

        ///Animate our enable restart button
        if (restartTooltip.activeInHierarchy)
        {
            // PingPong on Time.time means the bob keeps moving even while the game is paused.
            restartTooltip.transform.position = new Vector3(restartTooltip.transform.position.x,
                                                  yCenter + Mathf.PingPong(Time.time * 50, height) - height / 2,
                                                  restartTooltip.transform.position.z);
        }
    }

    //When we turn on a light this is sent to the engine and it applys recolorings to object by tag, ALSO ANIMATES THEM OFF OR ON !!!
    public void TurnedOnLightbulb(string theColor)
    {
        // Colour names other than BLUE, RED and GREEN change no flag but still cause a full
        // repaint.
        if(theColor == "BLUE")
        {
            blueBulb = !blueBulb;
        }

        else if(theColor == "RED")
        {
            redBulb = !redBulb;
        }

        else if(theColor == "GREEN")
        {
            greenBulb = !greenBulb;
        }

        //Determine from bulbs our current gameColor + how they are rendered in the game
        if (blueBulb && !redBulb && !greenBulb)
        {
            currentColor = blue;
            currentColorName = "BLUE";

        }

        else if (redBulb && !blueBulb && !greenBulb)
        {
            currentColor = red;
            currentColorName = "RED";
        }

        else if (greenBulb && !redBulb && !blueBulb)
        {
            currentColor = green;
            currentColorName = "GREEN";

        }

        else if (blueBulb && redBulb && !greenBulb)
        {
            currentColor = purple;
            currentColorName = "PURPLE";
        }

        else if (redBulb && greenBulb && !blueBulb)
        {
            currentColor = yellow;
            currentColorName = "YELLOW";
        }

        else if (greenBulb && blueBulb && !redBulb)
        {
            currentColor = cyan;
            currentColorName = "CYAN";
        }

        else if (blueBulb && redBulb && greenBulb)
        {
            currentColor = white;
            currentColorName = "WHITE";
        }

        else if (!blueBulb && !redBulb && !greenBulb)
        {
            currentColor = black;
            currentColorName = "BLACK";
        }

        //Apply color
        theCamera.backgroundColor = currentColor;

        //Similarily color colored blocks based on light bulbs
        //For coded blocks we use this, remember def tag !!
        for (int i = 0; i < theColoredBlocks.Length; i++)
        {

            //Determine which block matches the current color
            if (theColoredBlocks[i].GetComponent<ColoredBlock>().startingColor.ToUpper() == currentColorName.ToUpper())
            {
                //Disable collider
                Collider[] cols = theColoredBlocks[i].GetComponents<Collider>();
                foreach (Collider col in cols)
                {
                    col.enabled = false;
                }

                //Send color
                theColoredBlocks[i].SendMessage("Switch", false);
            }

            //Otherwise keep all other blocks on
            else
            {
                Collider[] cols = theColoredBlocks[i].GetComponents<Collider>();
                foreach (Collider col in cols)
                {
                    col.enabled = true;
                }

                theColoredBlocks[i].SendMessage("Switch", true);
            }
        }

        //Similarily color moveable blocks based on light bulbs
        //A bit different
        //For movealbe red blocks etc
        for (int i = 0; i < theMoveableBlocks.Length; i++)
        {
            //Determine ALL our blocks matching the current color
            if (theMoveableBlocks[i].GetComponent<ColoredBlock>().startingColor.ToUpper() == currentColorName.ToUpper())
            {  

                Collider[] cols = theMoveableBlocks[i].GetComponents<Collider>();
                foreach (Collider col in cols)
                {
                    //we want to keep those on top of buttons, otherwise we would be able to go THROUGH THEM
                    if (theMoveableBlocks[i].GetComponent<ColoredBlock>().stayOn == false)
                    {
                        col.enabled = false;
                    }

                    else
                    {
                        col.isTrigger = true;
                    }

                }
                theMoveableBlocks[i].SendMessage("Switch", false);

               
                //Prevent Fall  and Block Collision
                if(theMoveableBlocks[i].GetComponent<Rigidbody>())
                {
                    theMoveableBlocks[i].GetComponent<Rigidbody>().useGravity = false;
                }

            }

            //Otherwise keep all other moveables on
            else
            {
                Collider[] cols = theMoveableBlocks[i].GetComponents<Collider>();
                foreach (Collider col in cols)
                {
                    //again, for buttons btw
                    if (theMoveableBlocks[i].GetComponent<ColoredBlock>().stayOn == false)
                    {
                        col.enabled = true;
                    }

                    else
                    {
                        col.isTrigger = false;
                    }
                }

                theMoveableBlocks[i].SendMessage("Switch", true);

                //Enable Fall
                if(theMoveableBlocks[i].GetComponent<Rigidbody>())
                {
                    theMoveableBlocks[i].GetComponent<Rigidbody>().useGravity = true;
                }
                
            }
        }

        //Animate our lights
        for (int i = 0; i < switches.Length; i++)
        {
            switches[i].SendMessage("CheckLights");
        }

    }

    //When we die give a fade and explode an effect
    public void GameOver()
    {
        sound.PlayOneShot(death);
        // Alpha is set to 1 at once, then FadeOver fades it back out 0.1 seconds later as a flash.
        screen.CrossFadeAlpha(1, 0, true);

        gameControls.SetActive(false);

        //Hide explosion after ta tiny bit
        Invoke("FadeOver", 0.1f);

        //Determine when screen has loaded before loading GameOver Screen
        Invoke("GameOverScreen", 1);
    }
    void GameOverScreen()
    {
        // gameOver is set 1 second late, so the timer keeps running during the death flash.
        gameOver = true;
    }

    public void CollectedPrism()
    {
        sound.PlayOneShot(collectedSound);
        info.GainPrisms(1);
    }

    #region BUTTON FUNCTIONS 
    //Functions for our buttons on the ingame overlay

    void FadeOver()
    {
        screen.CrossFadeAlpha(0, 0.25f, true);
    }

    //Next level
    public void NextLevel()
    {
        //Remove play state
        Time.timeScale = 1;

        // Scene 0 is the level select, so NextLevel goes back there rather than loading the next
        // index.
        SceneManager.LoadScene(0);
    }

    //ad functions
    public void WatchAd()
    {
        AdManager manager = GameObject.Find("AdManager").GetComponent<AdManager>();
        manager.ShowAd();

        //Check if player is watching or not
        StartCoroutine(AdOver());
        
    }

    //Disable ad window screen
    public void CancelAd()
    {
        adWindow.SetActive(false);
        gameControls.SetActive(true);
    }

    /// <summary>
    /// Waits until the ad callback clears watchingAd, then reloads only when the ad came from a
    /// restart attempt.
    /// </summary>
    IEnumerator AdOver()
    {
        //While we are watchign the ad wait
        while (info.watchingAd)
        {
            yield return null;
        }

        //Check if we are reloading, if not then we were really watching an ad since we are back
        if(restartingLevel)
        {
            Time.timeScale = 1;
            // This reload does not spend a life; a finished ad has just refilled the lives, and a
            // skipped or failed one leaves them as they were.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    //Restart current Level
    public void RestartLevel()
    {
        // The flag is set even when lives remain, but those paths load a new scene, so AdOver is
        // not reached.
        restartingLevel = true;
        // With zero lives, the restart is blocked until the ad window is used.
        if (info.lives > 0)
        {
            Time.timeScale = 1;

            //Remove a life if we are playing game still
            info.UseLives();

            //Get current level by build index and re-load it
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }


        //No lives left, offer an ad
        else
        {
            //Watch Ad with player
            adWindow.SetActive(true);
            gameControls.SetActive(false);
        }

    }

    //Pause or resume game with game freeze
    public void Pause()
    {
        pausedGame = !pausedGame;
        sound.PlayOneShot(buttons);

        //Set time scale and freeze - does not pause music btw
        if (pausedGame)
        {
            // With timeScale 0, Invoke and physics stop, but Update and the coroutine still run.
            Time.timeScale = 0;

            pauseMenu.SetActive(true);
            gameControls.SetActive(false);
        }

        else
        {
            Time.timeScale = 1;

            pauseMenu.SetActive(false);
            gameControls.SetActive(true);
        }

    }

    //Return to level select
    public void LoadMap()
    {
        Time.timeScale = 1;

        //Load level select, but we are still playing !! no darks
        info.playing = true;

        //Remove live if we are still playing
        if (info.lives > 0)
        {
           
            // Leaving to the map costs a life just like a restart does, unless none are left.
            info.UseLives();
        }



        SceneManager.LoadScene(0);
    }

    //Prevent darks, we are back at main menu
    public void LoadMenu()
    {
        Time.timeScale = 1;
        info.playing = false;

        SceneManager.LoadScene(0);
    }

    //Vitory conditions hit, show win screen, unlock level, play some sound effects and animations based on stars earned, check if we have a new record
    public void LevelComplete()
    {
        //Show Lerp if Victory or defeat
        levelComplete = true;

        //Calculate Stars - if we won we get 1
        starsEarned++;

        //2 if we earned it
        if(Mathf.Round(seconds * 10.0f) / 10.0f <= secondsToBeat)
        {
            starsEarned++;
        }

        //3 if we got all our prisms
        if(collected == maxCollected)
        {
            starsEarned++;
        }

        //Update strings
        prismsCollected.text = collected + " / " + maxCollected;
        finalTime.text = seconds.ToString("f1") + "s / " + secondsToBeat.ToString() + "s";

        //Style it up
        Invoke("VictorySound", 0.3f);
        // Stars show after 3 seconds; only then can winButtonsReady let the win buttons slide in.
        Invoke("StarAnimation", 3);

        //Check score
        info.Finished(starsEarned, collected, maxCollected, Mathf.Round(seconds * 10.0f) / 10.0f, secondsToBeat);

    }

    void VictorySound()
    {
        sound.PlayOneShot(victory);
    }

    //Animate our larger star, show the buttons
    void StarAnimation()
    {
        sound.PlayOneShot(collectedSound);
        screen.CrossFadeAlpha(1, 0, true);

        //Hide screen
        Invoke("FadeOver", 0.1f);

        // A starsEarned above 3 matches no branch and leaves the star image as it was.
        if (starsEarned == 1)
        {
            theStars.sprite = oneStar;
        }

        else if (starsEarned == 2)
        {
            theStars.sprite = twoStar;
        }


        else if (starsEarned == 3)
        {
            theStars.sprite = threeStar;
        }

        //Show buttons
        winButtonsReady = true;
    }

    //Show tooltip
    public void RestartTooltip()
    {
        restartTooltip.SetActive(true);
    }
    #endregion

}
