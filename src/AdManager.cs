using UnityEngine;

//Unity Ads system
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded ads refill lives on a SaveInfo object named "SaveInfo"; ShowAd must not run before
/// Start has found it.
/// </summary>
public class AdManager : MonoBehaviour
{
    //For checking the save file
    private SaveInfo info;

    //This is to identify the game at Unity Ads
    //You would ALWAYS need this for Unity ads to work
    [SerializeField] string gameID = "YOUR_GAME_ID";

    private void Awake()
    {
        //Connect to Unity Ads in test mode
        Advertisement.Initialize(gameID, true);
    }

    private void Start()
    {
        info = GameObject.Find("SaveInfo").GetComponent<SaveInfo>();
    }



    public void ShowAd()
    {
        //We have to get back the result
        ShowOptions options = new ShowOptions();
        // Without this callback the reward is never granted and watchingAd never goes back to
        // false.
        options.resultCallback = AdCallbackHandler;

        //Show if any ready
        if (Advertisement.IsReady("rewardedVideo"))
        {
            //Check if the ad is playing
            info.watchingAd = true;
            Advertisement.Show("rewardedVideo", options);

        }
    }

    void AdCallbackHandler(ShowResult result)
    {
        // Only a finished ad refills the lives.
        switch(result)
        {
            case ShowResult.Finished:
                //Refill the player's lives when they watch the entire video
                info.lives = info.maxLives;
                info.watchingAd = false;

                // Lives are written straight to PlayerPrefs so the refill persists even if the
                // scene is left right away.
                PlayerPrefs.SetInt("Lives", info.lives);
                break;

            case ShowResult.Skipped:
            case ShowResult.Failed:
                info.watchingAd = false;
                break;
        }
    }

  
}
