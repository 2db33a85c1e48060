/*
 * Builds an endless chain of rooms whose colors link one to the next. On start it reads the
 * engine's current color, spawns one room from the matching list at firstRoom, then one at
 * roomSpawn. After that, Update spawns another room at roomSpawn every spawnTimer seconds. Each
 * spawned prefab's Rooms.endColor, upper-cased, is stored in theColor and picks the list for the
 * following spawn, so theColor is the only state carried between calls.
 */
using UnityEngine;

public class RoomSpawner : MonoBehaviour {

    /// <summary>
    /// Prefab pools, one per color name; a spawned prefab must carry a Rooms component, since its
    /// endColor is read right after Instantiate.
    /// </summary>
    public GameObject[] redRooms;
    public GameObject[] yellowRooms;
    public GameObject[] greenRooms;
    public GameObject[] cyanRooms;
    public GameObject[] blueRooms;
    public GameObject[] purpleRooms;

    /// <summary>
    /// firstRoom only positions the opening room; every later room, including the second one
    /// spawned during Start, appears at roomSpawn.
    /// </summary>
    public Transform firstRoom;
    public Transform roomSpawn;

    GameEngine engine;
    /// <summary>
    /// Color of the list the next spawn draws from, kept upper-case so "red" and "RED" reach the
    /// same branch; a value outside the six names makes a spawn do nothing and leaves it unchanged.
    /// </summary>
    public string theColor;

    float timer;
    /// <summary>
    /// Seconds between timed spawns after the opening pair.
    /// </summary>
    public float spawnTimer = 7.5f;
    
    // Use this for initialization
    void Start () {
        engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();
        // An object named exactly GameEngine must exist when Start runs, or Find returns null and
        // this line throws.
        theColor = engine.currentColorName.ToUpper();
        FirstRoom();
        // The timer starts full, so the third room arrives about spawnTimer seconds after Start,
        // 7.5 s with the default.
        timer = spawnTimer;
    }
    
    // Update is called once per frame
    void Update () {
        // Counts down by frame time; the reset and spawn happen on the first frame that finds the
        // timer at or below zero, so each gap is a little over spawnTimer.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }

        else
        {
            timer = spawnTimer;
            NextRoom();
        }
    }

    /// <summary>
    /// Spawns the opening room at firstRoom from the list named by theColor, updates theColor from
    /// that room's end color, then calls NextRoom so a second room already follows before the timer
    /// runs.
    /// </summary>
    void FirstRoom()
    {
        if (theColor == "RED")
        {
            // Random.Range with ints excludes the upper bound, so ran is a valid index from 0 to
            // Length-1; with an empty list ran is 0, the loop never runs and nothing spawns.
            int ran = Random.Range(0, redRooms.Length);
            // The loop only stops at index ran, so it instantiates exactly that element; every
            // branch repeats this pattern with its own list.
            for (int i = 0; i < redRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(redRooms[i], firstRoom.position, Quaternion.identity);
                    // Reading endColor from the new instance is what chains colors: a room whose
                    // endColor is "Blue" makes the next spawn draw from blueRooms.
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "YELLOW")
        {
            int ran = Random.Range(0, yellowRooms.Length);
            for (int i = 0; i < yellowRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(yellowRooms[i], firstRoom.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "GREEN")
        {
            int ran = Random.Range(0, greenRooms.Length);
            for (int i = 0; i < greenRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(greenRooms[i], firstRoom.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "CYAN")
        {
            int ran = Random.Range(0, cyanRooms.Length);
            for (int i = 0; i < cyanRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(cyanRooms[i], firstRoom.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "BLUE")
        {
            int ran = Random.Range(0, blueRooms.Length);
            for (int i = 0; i < blueRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(blueRooms[i], firstRoom.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "PURPLE")
        {
            int ran = Random.Range(0, purpleRooms.Length);
            for (int i = 0; i < purpleRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(purpleRooms[i], firstRoom.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        // Runs with the color just set above, so the second room's color follows the first room's
        // end.
        NextRoom();
    }

    /// <summary>
    /// Being public, it can also be called from outside; it places a room from theColor's list at
    /// roomSpawn and replaces theColor with that room's end color, without touching the timer.
    /// </summary>
    public void NextRoom()
    {
        if (theColor == "RED")
        {
            int ran = Random.Range(0, redRooms.Length);
            for (int i = 0; i < redRooms.Length; i++)
            {
                if (i == ran)
                {
                    // Each room takes roomSpawn's position at the moment of spawning, with no
                    // rotation.
                    GameObject obs = Instantiate(redRooms[i], roomSpawn.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "YELLOW")
        {
            int ran = Random.Range(0, yellowRooms.Length);
            for (int i = 0; i < yellowRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(yellowRooms[i], roomSpawn.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "GREEN")
        {
            int ran = Random.Range(0, greenRooms.Length);
            for (int i = 0; i < greenRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(greenRooms[i], roomSpawn.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "CYAN")
        {
            int ran = Random.Range(0, cyanRooms.Length);
            for (int i = 0; i < cyanRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(cyanRooms[i], roomSpawn.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "BLUE")
        {
            int ran = Random.Range(0, blueRooms.Length);
            for (int i = 0; i < blueRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(blueRooms[i], roomSpawn.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }

        else if (theColor == "PURPLE")
        {
            int ran = Random.Range(0, purpleRooms.Length);
            for (int i = 0; i < purpleRooms.Length; i++)
            {
                if (i == ran)
                {
                    GameObject obs = Instantiate(purpleRooms[i], roomSpawn.position, Quaternion.identity);
                    theColor = obs.GetComponent<Rooms>().endColor.ToUpper();
                    break;
                }
            }
        }
    }
}
