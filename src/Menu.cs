/*
 * Runs the main menu scene. Awake finds or creates the shared SaveInfo object. Start then builds
 * the shop's character and trail buttons and the level grid from SaveInfo fields and PlayerPrefs
 * star counts. Each frame, Update eases the title, menu buttons, level panel and this component's
 * own object toward the anchor objects held in titlePos, menuButtonsPos, levelsPos and cameraPos;
 * LevelScreen and MenuScreen only swap those anchors. StartLevel opens the level detail window, or
 * the ad window when no lives remain, and StartPlayingLevel loads the chosen level's scene. Start
 * relies on info, so Awake must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour {

	public int[] requiredStars;
	public GameObject[] requiredStarGates;
	public GameObject[] requiredStarLevels;
	public GameObject shopWindow;
	public GameObject adWindow;
	public GameObject levelWindow;
	public Text levelTitle;
	public GameObject worldBack;
	public Image levelSelectedStars;
	public Sprite zeroStar;
	public Sprite oneStar;
	public Sprite twoStar;
	public Sprite threeStar;
	public Text levelPrisms;
	public Text levelTime;
	public GameObject buttonBlocker;
	public AudioClip buttons;
	public AudioClip levelSound;
	AudioSource sound;

	public GameObject cameraMenuPos;
	public GameObject cameraLevelPos;
	public GameObject title;
	public GameObject titleOffscreen;
	public GameObject titleOnscreen;
	public GameObject menuButtons;
	public GameObject menuButtonsOffscreen;
	public GameObject menuButtonsOnScreen;
	public GameObject levels;
	public GameObject levelsOffscreen;
	public GameObject levelsOnscreen;

	GameObject titlePos;
	GameObject menuButtonsPos;
	GameObject levelsPos;
	GameObject cameraPos;

	public GameObject levelList;
	public Image screen;
	public Text bankedPrisms;
	public Text lives;
	float smoothSpeed = 3;
	int selectedLevel;
	public Text totalStars;

	public SaveInfo infoObject;
	SaveInfo info;

	public Transform currentLevelTransform;
	public float theX;
	public float theY;

	public GameObject[] characters;
	public GameObject[] trails;
	public GameObject[] characterUnlocks;
	public GameObject[] trailUnlocks;
	public GameObject characterSelector;
	public GameObject trailSelector;

	//splash screens//
	public GameObject logo;
	float fade;
	bool fadedIn;
    // splash screens //

    void Awake(){      
		// The menu runs with this strong global gravity, which pulls down the unlock buttons that
		// BuyCharacter and BuyTrail give a Rigidbody; StartPlayingLevel lowers it to -100 before a
		// level loads.
		Physics.gravity = new Vector3 (0, -1000, 0);

		// The new instance is renamed "SaveInfo" so that this lookup, and the one in
		// PlayerControls.Awake, find the same object instead of the "(Clone)" name Instantiate
		// would give it.
		if (!GameObject.Find("SaveInfo")) {
			info = Instantiate (infoObject, Vector3.zero, Quaternion.identity);
			info.name = "SaveInfo";
		} else {
			info = GameObject.Find ("SaveInfo").GetComponent<SaveInfo> ();
		}
	}

	// Use this for initialization
	void Start () {

		// The first time, the logo stays up for three seconds before LogoOver runs; after that,
		// the logo is hidden at once and the screen overlay fades straight away.
		if (!info.shownLogo) {
			Invoke ("LogoOver", 3f);
		} else {
			logo.SetActive (false);
			FadeOver ();
		}

		// A slot counts as owned when its unlockedCharacters entry is above zero. Owned slots hide
		// their unlock button and may move the selector onto themselves. Locked slots hide the
		// character and label the button with either the shared prism price (characterCost) or
		// that button's own star cost. characters and characterUnlocks must be at least as long as
		// info.unlockedCharacters.
		for (int i = 0; i < info.unlockedCharacters.Length; i++) {
			if (info.unlockedCharacters [i] > 0) {
				characterUnlocks [i].SetActive (false);
				if (info.selectedCharacter == i) {
					characterSelector.transform.position = characters[i].transform.position;
				}
			} else {
				characters [i].SetActive (false);
				if (characterUnlocks [i].GetComponent<ShopCost> ().isBuyable == true) {
					characterUnlocks [i].transform.GetChild (0).GetComponent<Image> ().sprite = info.prismIcon;
					characterUnlocks [i].GetComponentInChildren<Text> ().text = info.characterCost.ToString();
				} else {
					characterUnlocks [i].transform.GetChild (0).GetComponent<Image> ().sprite = info.starIcon;
					characterUnlocks [i].GetComponentInChildren<Text> ().text = characterUnlocks [i].GetComponent<ShopCost> ().starCost.ToString();
				}
			}
		}

		// Same rules as the character loop, using trailCost and the trail arrays.
		for (int i = 0; i < info.unlockedTrails.Length; i++) {
			if (info.unlockedTrails [i] > 0) {
				trailUnlocks [i].SetActive (false);
				if (info.selectedTrail == i) {
					trailSelector.transform.position = trails[i].transform.position;
				}
			} else {
				trails [i].SetActive (false);
				if (trailUnlocks [i].GetComponent<ShopCost> ().isBuyable == true) {
					trailUnlocks [i].transform.GetChild (0).GetComponent<Image> ().sprite = info.prismIcon;
					trailUnlocks [i].GetComponentInChildren<Text> ().text = info.trailCost.ToString();
				} else {
					trailUnlocks [i].transform.GetChild (0).GetComponent<Image> ().sprite = info.starIcon;
					trailUnlocks [i].GetComponentInChildren<Text> ().text = trailUnlocks [i].GetComponent<ShopCost> ().starCost.ToString();
				}

			}
		}

        shopWindow.SetActive(false);
        bankedPrisms.text = info.bankedPrisms.ToString();
        lives.text = info.lives.ToString();
        totalStars.text = info.totalStars.ToString();
        sound = GetComponent<AudioSource> ();

        // On return from a level, the title and buttons jump straight to their offscreen spots so
        // that only the level panel shows. The level panel is snapped in both cases further down,
        // but the camera target is not, so Update eases the camera into place.
        if (info.playing == true) {
			titlePos = titleOffscreen;
			menuButtonsPos = menuButtonsOffscreen;
			levelsPos = levelsOnscreen;
			title.transform.position = titlePos.transform.position;
			menuButtons.transform.position = menuButtonsPos.transform.position;
			sound.PlayOneShot (buttons);
		} else {
			titlePos = titleOnscreen;
			menuButtonsPos = menuButtonsOnScreen;
			levelsPos = levelsOffscreen;
		}

		levels.transform.position = levelsPos.transform.position;
		cameraPos = info.playing ? cameraLevelPos : cameraMenuPos;
		
		// Level buttons are children 1 to maxLevel of levelList, so child 0 is not treated as a
		// level. Levels up to currentLevel are playable, and their "Level N" PlayerPrefs value (0
		// to 3 stars) picks the star sprite; 0 hides the stars image. For example, with
		// currentLevel 5 and maxLevel 50, children 1 to 5 are interactable and 6 to 50 are locked.
		// Children without a Button are skipped.
		for (int i = 1; i  <= info.maxLevel; i++) {
			if (i <= info.currentLevel) {
				if (PlayerPrefs.GetInt ("Level " + i) == 0) {
					levelList.transform.GetChild (i).Find ("Stars").GetComponent<Image> ().enabled = false;
				}
				if (PlayerPrefs.GetInt ("Level " + i) == 1) {
					levelList.transform.GetChild (i).Find ("Stars").GetComponent<Image> ().sprite = oneStar;
				} else if (PlayerPrefs.GetInt ("Level " + i) == 2) {
					levelList.transform.GetChild (i).Find ("Stars").GetComponent<Image> ().sprite = twoStar;
				} else if (PlayerPrefs.GetInt ("Level " + i) == 3) {
					levelList.transform.GetChild (i).Find ("Stars").GetComponent<Image> ().sprite = threeStar;
				}
				levelList.transform.GetChild (i).GetComponent<Button> ().interactable = true;
			} else if (levelList.transform.GetChild (i).GetComponent<Button> ()) {
				levelList.transform.GetChild (i).GetComponent<Button> ().interactable = false;
				levelList.transform.GetChild (i).GetComponentInChildren<Text> ().enabled = false;
				levelList.transform.GetChild (i).Find ("Stars").GetComponent<Image> ().enabled = false;
			}
		}

        // When nothing is assigned in the Inspector, the list is centred on the last selected
        // level. For example, a child at local x 1200 on a 1080-wide screen gives theX = 1200 -
        // 540 = 660, and the last line of Start places the list at x = -660. Screen.width / 2 is
        // integer division.
        if (currentLevelTransform == null)
        {
            currentLevelTransform = levelList.transform.GetChild(info.selectedLevel);
            theX = currentLevelTransform.localPosition.x - Screen.width / 2;
            theY = currentLevelTransform.localPosition.y - Screen.height / 2;
        }
         
		// requiredStars[i], requiredStarLevels[i] and requiredStarGates[i] describe one gated
		// group. Once totalStars reaches the threshold, the group's levels are shown; until then,
		// the gate is shown with the number of stars needed.
		for (int i = 0; i < requiredStars.Length; i++) {
			if (info.totalStars >= requiredStars [i]) {
				requiredStarLevels [i].SetActive (true);
				requiredStarGates [i].SetActive (false);
			} else {
				requiredStarLevels [i].SetActive (false);
				requiredStarGates [i].SetActive (true);
				requiredStarGates [i].GetComponentInChildren<Text> ().text = requiredStars [i].ToString ();
			}
		}

        levelList.transform.localPosition = new Vector2(-theX, -theY);
    }

    // Update is called once per frame
    void Update() {
        // Prisms and lives are refreshed every frame so purchases show at once; totalStars is only
        // written in Start.
        bankedPrisms.text = info.bankedPrisms.ToString();
        lives.text = info.lives.ToString();

        // Nothing moves while the logo is up. Lerp with factor smoothSpeed * deltaTime closes a
        // fixed share of the remaining gap each frame: at 60 fps that is 3/60 = 5%, so motion
        // slows as it nears the target and keeps running until the positions are exactly equal.
        if (logo.activeInHierarchy == false) {
			if (title.transform.position != titlePos.transform.position) {
				title.transform.position = Vector3.Lerp (title.transform.position, titlePos.transform.position, smoothSpeed * Time.deltaTime);
			}
			if (menuButtons.transform.position != menuButtonsPos.transform.position) {
				menuButtons.transform.position = Vector3.Lerp (menuButtons.transform.position, menuButtonsPos.transform.position, smoothSpeed * Time.deltaTime);
			}
			if (levels.transform.position != levelsPos.transform.position) {
				levels.transform.position = Vector3.Lerp (levels.transform.position, levelsPos.transform.position, smoothSpeed * Time.deltaTime);
			}

			if (transform.position != cameraPos.transform.position) {
				transform.position = Vector3.Lerp (transform.position, cameraPos.transform.position, smoothSpeed * Time.deltaTime);
			}
		}
    }

	/// <summary>
	/// Invoked from Start after three seconds. Setting shownLogo stops the logo from showing again
	/// on later menu loads.
	/// </summary>
	void LogoOver() {
		logo.SetActive (false);
		sound.PlayOneShot (buttons);
		info.shownLogo = true;
		FadeOver ();
	}

	void FadeOver() {
		// Fades the overlay image to transparent over 0.25 s, ignoring timeScale, to reveal the
		// menu beneath it.
		screen.CrossFadeAlpha (0, 0.25f, true);
	}

	public void ShopScreen() {
		shopWindow.SetActive (true);
		sound.PlayOneShot (buttons);
	}

	public void ShopScreenClose() {
		shopWindow.SetActive (false);
		sound.PlayOneShot(buttons);
	}

	/// <summary>
	/// The button's ShopCost picks the currency. Buyable items need bankedPrisms &gt;=
	/// characterCost and go through UnlockedCharacter; star items need totalStars &gt;= starCost
	/// and go through EarnedCharacter, and stars are not subtracted here. On success, the matching
	/// button is disabled, the character is revealed, and the button is moved under "HUD" with a 10
	/// kg Rigidbody so menu gravity drops it away. If the check fails, only the click sound plays.
	/// </summary>
	public void BuyCharacter(GameObject go) {
		
		ShopCost shopCost = go.GetComponent<ShopCost>();
		int theCharacter = shopCost.theCharacter;
		int starCost = shopCost.starCost;
		bool isBuyable = shopCost.isBuyable;

        if (isBuyable) {
			if (info.bankedPrisms >= info.characterCost) {
				info.UnlockedCharacter (theCharacter);
				for (int i = 0; i < characterUnlocks.Length; i++) {
					if (i == theCharacter) {
						characterUnlocks [i].GetComponent<Button> ().enabled = false;
						characters [i].SetActive (true);
						characterUnlocks [i].transform.SetParent (GameObject.Find ("HUD").transform);
						characterUnlocks [i].AddComponent<Rigidbody> ();
						characterUnlocks [i].GetComponent<Rigidbody> ().mass = 10f;
					}
				}
			}
		} else {
			if (info.totalStars >= starCost) {
				info.EarnedCharacter (theCharacter);
				for (int i = 0; i < characterUnlocks.Length; i++) {
					if (i == theCharacter) {
						characterUnlocks [i].GetComponent<Button> ().enabled = false;
						characters [i].SetActive (true);
						characterUnlocks [i].transform.SetParent (GameObject.Find ("HUD").transform);
						characterUnlocks [i].AddComponent<Rigidbody> ();
						characterUnlocks [i].GetComponent<Rigidbody> ().mass = 10f;
					}
				}
			}
		}
		sound.PlayOneShot (buttons);
	}

    /// <summary>
    /// Mirrors BuyCharacter for trails, using trailCost and the trail arrays; the trail index is
    /// read from ShopCost.theCharacter.
    /// </summary>
    public void BuyTrail(GameObject go)
    {

        ShopCost shopCost = go.GetComponent<ShopCost>();
        int theTrail = shopCost.theCharacter;
        int starCost = shopCost.starCost;
        bool isBuyable = shopCost.isBuyable;

        if (isBuyable)
        {
            if (info.bankedPrisms >= info.trailCost)
            {
                info.UnlockedTrail(theTrail);
                for (int i = 0; i < trailUnlocks.Length; i++)
                {
                    if (i == theTrail)
                    {
                        trailUnlocks[i].GetComponent<Button>().enabled = false;
                        trails[i].SetActive(true);
                        trailUnlocks[i].transform.SetParent(GameObject.Find("HUD").transform);
                        trailUnlocks[i].AddComponent<Rigidbody>();
                        trailUnlocks[i].GetComponent<Rigidbody>().mass = 10f;
                    }
                }
            }
        }
        else
        {
            if (info.totalStars >= starCost)
            {
                info.EarnedTrail(theTrail);
                for (int i = 0; i < trailUnlocks.Length; i++)
                {
                    if (i == theTrail)
                    {
                        trailUnlocks[i].GetComponent<Button>().enabled = false;
                        trails[i].SetActive(true);
                        trailUnlocks[i].transform.SetParent(GameObject.Find("HUD").transform);
                        trailUnlocks[i].AddComponent<Rigidbody>();
                        trailUnlocks[i].GetComponent<Rigidbody>().mass = 10f;
                    }
                }
            }
        }
        sound.PlayOneShot(buttons);
    }

    /// <summary>
    /// Saves the choice both in SaveInfo and under "Selected Character" in PlayerPrefs. The
    /// selector moves only when the index is inside unlockedCharacters, and whether the character
    /// is unlocked is not checked here.
    /// </summary>
    public void SelectCharacter(int theCharacter) {
		info.selectedCharacter = theCharacter;
		PlayerPrefs.SetInt ("Selected Character", info.selectedCharacter);

		for (int i = 0; i < info.unlockedCharacters.Length; i++) {
			if (info.selectedCharacter == i) {
				characterSelector.transform.position = characters [i].transform.position;
				break;
			}
		}
		sound.PlayOneShot(buttons);
	}

	/// <summary>
	/// Same as SelectCharacter for trails, saved under "Selected Trail".
	/// </summary>
	public void SelectTrail(int theTrail)
	{
		info.selectedTrail = theTrail;
		PlayerPrefs.SetInt("Selected Trail", info.selectedTrail);

		for (int i = 0; i < info.unlockedTrails.Length; i++)
		{
			if (info.selectedTrail == i)
			{
				trailSelector.transform.position = trails[i].transform.position;
				break;
			}
		}
		sound.PlayOneShot(buttons);
	}

	/// <summary>
	/// The title and buttons start leaving at once; one second later ShowLevels brings in the level
	/// panel and camera target. Setting info.playing lets Start rebuild this layout after a level
	/// is exited.
	/// </summary>
	public void LevelScreen() {
		titlePos = titleOffscreen;
		menuButtonsPos = menuButtonsOffscreen;
		info.playing = true;
		sound.PlayOneShot (buttons);
		Invoke ("ShowLevels", 1f);
	}

	/// <summary>
	/// The reverse of LevelScreen: the level panel and camera leave first, and ShowMenu brings the
	/// title and buttons back one second later.
	/// </summary>
	public void MenuScreen() {
		levelsPos = levelsOffscreen;
		cameraPos = cameraMenuPos;
		info.playing = false;
		sound.PlayOneShot (buttons);
		Invoke ("ShowMenu", 1f);
	}

	void ShowMenu() {
		titlePos = titleOnscreen;
		menuButtonsPos = menuButtonsOnScreen;
	}

	void ShowLevels() {
		levelsPos = levelsOnscreen;
		cameraPos = cameraLevelPos;
	}

	/// <summary>
	/// Level numbers below 51 are ordinary levels; 51 and above only change the title to "ENDLESS
	/// MODE", and both branches otherwise match. A star value outside 0 to 3 leaves the previous
	/// sprite in place. buttonBlocker sits behind the window to stop clicks on the grid.
	/// </summary>
	public void StartLevel(int level) {
		sound.PlayOneShot(buttons);

		if (level < 51) {
			if (info.lives > 0) {

				levelTitle.text = "LEVEL " + level;

				if (PlayerPrefs.GetInt ("Level " + level) == 0) {
					levelSelectedStars.sprite = zeroStar;
				} else if (PlayerPrefs.GetInt ("Level " + level) == 1) {
					levelSelectedStars.sprite = oneStar;
				} else if (PlayerPrefs.GetInt ("Level " + level) == 2) {
					levelSelectedStars.sprite = twoStar;
				} else if (PlayerPrefs.GetInt ("Level " + level) == 3) {
					levelSelectedStars.sprite = threeStar;
				}

				// Stats are shown only for levels below currentLevel. For example, with
				// currentLevel 8, level 5 shows "prisms / max" and "time s / max time s", while
				// level 8 shows " - -".
				if (level < info.currentLevel) {
					levelPrisms.text = PlayerPrefs.GetInt ("Level Prisms " + level, 0).ToString () + " / " + PlayerPrefs.GetInt ("Level Max Prisms " + level).ToString ();
					levelTime.text = PlayerPrefs.GetFloat ("Level Time " + level, 0).ToString () + "s / " + PlayerPrefs.GetFloat ("Level Max Time " + level).ToString () + "s";
				} else {
					levelPrisms.text = " - -";
					levelTime.text = " - -";
				}

				levelWindow.SetActive (true);
				worldBack.SetActive (false);
				selectedLevel = level;
				buttonBlocker.SetActive (true);
			} else {
				adWindow.SetActive (true);
				worldBack.SetActive (false);
				buttonBlocker.SetActive (true);
			}
		} else {
			if (info.lives > 0) {

				levelTitle.text = "ENDLESS MODE";

				if (PlayerPrefs.GetInt ("Level " + level) == 0) {
					levelSelectedStars.sprite = zeroStar;
				} else if (PlayerPrefs.GetInt ("Level " + level) == 1) {
					levelSelectedStars.sprite = oneStar;
				} else if (PlayerPrefs.GetInt ("Level " + level) == 2) {
					levelSelectedStars.sprite = twoStar;
				} else if (PlayerPrefs.GetInt ("Level " + level) == 3) {
					levelSelectedStars.sprite = threeStar;
				}

				if (level < info.currentLevel) {
					levelPrisms.text = PlayerPrefs.GetInt ("Level Prisms " + level, 0).ToString () + " / " + PlayerPrefs.GetInt ("Level Max Prisms " + level).ToString ();
					levelTime.text = PlayerPrefs.GetFloat ("Level Time " + level, 0).ToString () + "s / " + PlayerPrefs.GetFloat ("Level Max Time " + level).ToString () + "s";
				} else {
					levelPrisms.text = " - -";
					levelTime.text = " - -";
				}

				levelWindow.SetActive (true);
				worldBack.SetActive (false);
				selectedLevel = level;
				buttonBlocker.SetActive (true);
			} else {
				adWindow.SetActive (true);
				worldBack.SetActive (false);
				buttonBlocker.SetActive (true);
			}
		}
	}

	/// <summary>
	/// AdOver checks info.watchingAd once as soon as it starts and then once per frame. It closes
	/// the ad window as soon as the flag reads false.
	/// </summary>
	public void WatchAd() {
		AdManager ad = GameObject.Find ("AdManager").GetComponent<AdManager> ();
		ad.ShowAd ();
		StartCoroutine (AdOver ());
	}

	public void CancelAd() {
		adWindow.SetActive (false);
		worldBack.SetActive (true);
		buttonBlocker.SetActive (false);
	}

	IEnumerator AdOver() {
		while (info.watchingAd) {
			yield return null;
		}
		adWindow.SetActive (false);
		worldBack.SetActive (true);
		buttonBlocker.SetActive (false);
	}

	/// <summary>
	/// Undoes the window state set by StartLevel.
	/// </summary>
	public void CancelLevel() {
		sound.PlayOneShot (buttons);
		levelWindow.SetActive (false);
		buttonBlocker.SetActive (false);
		worldBack.SetActive (true);
	}

	/// <summary>
	/// Storing selectedLevel in SaveInfo is what lets Start centre the grid on this level next
	/// time. The 0.35 s delay runs before the scene changes. StartLevelNow loads by build index, so
	/// level N must be scene N in the build.
	/// </summary>
	public void StartPlayingLevel() {
		sound.PlayOneShot (buttons);
		info.selectedLevel = selectedLevel;
		Physics.gravity = new Vector3 (0, -100, 0);
		Invoke ("StartLevelNow", 0.35f);
	}

	void StartLevelNow () {
		SceneManager.LoadScene (selectedLevel);
	}
		
	public void ExitGame() {
		Application.Quit ();
	}
}
