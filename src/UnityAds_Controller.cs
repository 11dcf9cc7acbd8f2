/*
 * Wraps Unity Ads in one persistent object: the first instance survives scene loads and later
 * copies destroy themselves in Awake. Start initializes the SDK once with the Android game id; the
 * show methods then play a plain or rewarded video, and a finished rewarded video grants a life.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds_Controller : MonoBehaviour
{
    public static UnityAds_Controller instance;

    [SerializeField]
    private string androidGameId;

    [SerializeField]
    private string iosGameId;

    [SerializeField]
    private bool testMode;

    [SerializeField]
    private string placementId_video;

    [SerializeField]
    private string placementId_rewardedVideo;

    private void Awake()
    {
        MakeSingleton();
    }

    void Start()
    {
        instance = this;
        string gameId = androidGameId;

        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, testMode);
        }
    }

    private void MakeSingleton()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Plays the plain video ad only when it is ready; otherwise it does nothing.
    /// </summary>
    public void ShowVideoAd()
    {
        if (Advertisement.IsReady(placementId_video))
        {
            Advertisement.Show(placementId_video);
        }
    }

    /// <summary>
    /// When no rewarded video is ready, the no-video message goes to whichever of the menu and
    /// level controllers is present.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady(placementId_rewardedVideo))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleAdResult;
            Advertisement.Show(placementId_rewardedVideo, options);
        }
        else
        {
            if (MainMenuController.instance != null)
            {
                MainMenuController.instance.ActivateNoVideoAvailable();
            }
            if (GameManager.instance != null)
            {
                GameManager.instance.ActivateNoVideoAvailableScreen();
            }

        }
    }

    /// <summary>
    /// Only a finished view grants a life and saves it, then closes the lives panel in the menu, or
    /// hides the game-over screen and starts ActivatePlayerAfterVideo by name in a level; skips and
    /// failures change nothing.
    /// </summary>
    private void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GameController.instance.totalLives += 1;
                GameController.instance.Save();

                if (MainMenuController.instance != null)
                {
                    MainMenuController.instance.DeactivateLivePanelWindow();
                }
                if (GameManager.instance != null)
                {
                    GameManager.instance.gameOverScreen.SetActive(false);
                    GameManager.instance.StartCoroutine("ActivatePlayerAfterVideo");
                }       
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
