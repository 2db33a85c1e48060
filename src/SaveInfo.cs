/*
 * Keeps the player's progress in one object that survives scene loads and mirrors it to
 * PlayerPrefs. Awake loads level, lives, stars, prisms, selections and unlock flags. The unlock,
 * currency, lives and Finished methods change a field and write the same value back under a fixed
 * key, so fields and stored prefs stay in step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveInfo : MonoBehaviour {

    public Sprite prismIcon;
    public Sprite starIcon;
    public int currentLevel;
    public int selectedLevel;
    public int lives;
    public int totalStars;
    public int bankedPrisms;
    public bool watchingAd;
    public bool playing;
    public int selectedCharacter;
    public int selectedTrail;
    public Material[] characters;
    public GameObject[] trails;

    public int characterCost = 50;
    public int trailCost = 50;

    public int[] unlockedCharacters;
    public int[] unlockedTrails;

    public bool shownLogo;

    public int maxLevel = 50;
    public int maxLives = 10;
    public int characterLength = 10;
    public int trailLength = 10;

    void Awake()
    {
        // Passing the component keeps its whole GameObject alive across scene changes.
        DontDestroyOnLoad(this);

        // Array sizes come from characterLength and trailLength, so stored unlocks beyond those
        // counts are never read.
        unlockedCharacters = new int[characterLength];
        unlockedTrails = new int[trailLength];

        // Defaults apply on a first run: level 1, full lives, no stars or prisms, first character
        // and trail.
        currentLevel = PlayerPrefs.GetInt("Current Level", 1);
        lives = PlayerPrefs.GetInt("Lives", maxLives);
        totalStars = PlayerPrefs.GetInt("Total Stars", 0);
        bankedPrisms = PlayerPrefs.GetInt("Prisms", 0);
        selectedCharacter = PlayerPrefs.GetInt("Selected Character", 0);
        selectedTrail = PlayerPrefs.GetInt("Selected Trail", 0);
        

        for (int i = 0; i < unlockedCharacters.Length; i++)
        {
            // Index 0 is set to 1 and never read from prefs, so the first character is unlocked
            // from the start; each flag is 1 for unlocked and 0 otherwise.
            if (i == 0)
            {
                unlockedCharacters[i] = 1;
            }

            else
            {
                unlockedCharacters[i] = PlayerPrefs.GetInt("Character " + i, 0);
            }
        }

        for (int i = 0; i < unlockedTrails.Length; i++)
        {
            if (i == 0)
            {
                unlockedTrails[i] = 1;
            }

            else
            {
                unlockedTrails[i] = PlayerPrefs.GetInt("Trail " + i, 0);
            }
        }

    }

    /// <summary>
    /// Unlocks with no prism charge; an index outside 0 to Length-1 matches no loop step and
    /// changes nothing.
    /// </summary>
    public void EarnedCharacter(int theCharacter)
    {
        for (int i = 0; i < unlockedCharacters.Length; i++)
        {
            if (i == theCharacter)
            {
                PlayerPrefs.SetInt("Character " + i, 1);
                unlockedCharacters[i] = 1;
                break;
            }
        }
    }

    /// <summary>
    /// Like EarnedCharacter but charges characterCost: with 120 prisms and the default cost of 50,
    /// the balance becomes 70 and is saved.
    /// </summary>
    public void UnlockedCharacter(int theCharacter)
    {
        for (int i = 0; i < unlockedCharacters.Length; i++)
        {
            if (i == theCharacter)
            {
                PlayerPrefs.SetInt("Character " + i, 1);
                bankedPrisms -= characterCost;
                PlayerPrefs.SetInt("Prisms", bankedPrisms);
                unlockedCharacters[i] = 1;
                break;
            }
        }
    }

    public void EarnedTrail(int theTrail)
    {
        for (int i = 0; i < unlockedTrails.Length; i++)
        {
            if (i == theTrail)
            {
                PlayerPrefs.SetInt("Trail " + i, 1);
                unlockedTrails[i] = 1;
                break;
            }
        }
    }

    /// <summary>
    /// Trail counterpart of UnlockedCharacter, charging trailCost.
    /// </summary>
    public void UnlockedTrail(int theTrail)
    {
        for (int i = 0; i < unlockedTrails.Length; i++)
        {
            if (i == theTrail)
            {
                PlayerPrefs.SetInt("Trail " + i, 1);
                bankedPrisms -= trailCost;
                PlayerPrefs.SetInt("Prisms", bankedPrisms);
                unlockedTrails[i] = 1;
                break;
            }
        }
    }

    public void GainPrisms(int amount)
    {
        bankedPrisms += amount;
        // Caps the bank at 999: 990 plus 20 stores 999.
        if (bankedPrisms > 999)
        {
            bankedPrisms = 999;
        }
        PlayerPrefs.SetInt("Prisms", bankedPrisms);
    }

    public void UseLives()
    {
        lives--;

        PlayerPrefs.SetInt("Lives", lives);
    }

    public void Finished(int stars, int prisms, int maxPrisms, float time, float maxTime)
    {
        // The level number is the active scene's build index, so each level scene must sit at its
        // own index in the build list.
        selectedLevel = SceneManager.GetActiveScene().buildIndex;

        // Progress advances only when finishing the newest unlocked level; replaying an earlier
        // one leaves currentLevel alone.
        if (selectedLevel == currentLevel)
        {
            currentLevel++;
            PlayerPrefs.SetInt("Current Level", currentLevel);
        }

        PlayerPrefs.SetFloat("Level Max Time " + selectedLevel, maxTime);

        // A missing "Level n" key reads as 0. A better result adds only the difference to
        // totalStars: stored 1, now 3 gives +2, and this run's time becomes the record.
        if (PlayerPrefs.GetInt("Level " + selectedLevel) < stars) 
        {
            int gainedStars = stars - PlayerPrefs.GetInt("Level " + selectedLevel);
            PlayerPrefs.SetInt("Level " + selectedLevel, stars);
            totalStars += gainedStars;
            PlayerPrefs.SetInt("Total Stars", totalStars);
            PlayerPrefs.SetFloat("Level Time " + selectedLevel, time);
        }

        else if (stars == PlayerPrefs.GetInt("Level " + selectedLevel))
        {
            // With equal stars the stored time is replaced only by a faster one.
            if (PlayerPrefs.GetFloat("Level Time " + selectedLevel) > time)
            {
                PlayerPrefs.SetFloat("Level Time " + selectedLevel, time);
            }
        }

        // The prism record keeps the highest count collected, while max time and max prisms are
        // overwritten on every finish.
        if (PlayerPrefs.GetInt("Level Prisms " + selectedLevel) < prisms)
        {
            PlayerPrefs.SetInt("Level Prisms " + selectedLevel, prisms);
        }

        PlayerPrefs.SetInt("Level Max Prisms " + selectedLevel, maxPrisms);
    }
}
