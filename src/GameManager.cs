/*
 * Runs one level scene: it counts picked flowers, shows them on the HUD with the remaining lives,
 * replays the player after a death, and saves progress when the level ends. Start must run first,
 * since it sets the static instance that PlayerController, PlayerShootController and others call,
 * collects every ResetOnRespawn object and works out the level number from the scene name. Deaths
 * go through Respawn, which hides the player, waits, puts it back at its respawn pose and resets
 * flowers, health and the collected objects. Pausing sets Time.timeScale to 0, which also holds
 * the WaitForSeconds delays in these coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance; //Give this same name to Managers

    /// <summary>
    /// Flowers picked in the current life; PlayerController raises it, RespawnCo sets it back to 0,
    /// and SaveMyGame stores it as the level's best.
    /// </summary>
    public int flowerCount;
    /// <summary>
    /// HUD icons, one per flower; it must hold at least flowerCount entries, because HUD indexes it
    /// up to flowerCount - 1.
    /// </summary>
    public GameObject[] flowerHUD;

    public Text livesText;

    public ParticleSystem deathParticles;
    public ParticleSystem pickParticles;

    private ResetOnRespawn[] objectsToReset;

    private int currentLevel;

    public GameObject gameOverScreen;
    public GameObject pauseScreen;
    public GameObject noVideoAvailableScreen;

    [SerializeField]
    private Button pauseBtn, resumeBtn, mainMenuBtn, levelsMenuBtn;

    /// <summary>
    /// Static, so the respawn count survives scene loads and keeps counting across levels within
    /// one run of the game.
    /// </summary>
    private static int adsCount;

    //Get all levels in our list
    private int levelAmount = 31;

    // Use this for initialization
    void Start()
    {
        instance = this;
        Time.timeScale = 1; //if we lose time, make sure it looks normal for our level start

        //for pause panel
        PausePanelFunctions();

        // FindObjectsOfType only returns active objects, so a ResetOnRespawn that starts the scene
        // inactive is never reset.
        objectsToReset = FindObjectsOfType<ResetOnRespawn>();

        // Sets currentLevel from the scene name; SaveMyGame relies on it.
        CheckCurrentLevel();

        admobdemo.instance.RemoveBannerAd();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    // Update is called once per frame
    void Update()
    {
        HUD();

        // PlayerController lowers totalLives on each death, and reaching exactly 0 leads to the
        // game over screen.
        if (GameController.instance.totalLives == 0)
        {
            StartCoroutine("WaitForGameOverScreen");
        }
    }

    IEnumerator WaitForGameOverScreen()
    {
        // The screen appears one second of scaled time after lives reach 0.
        yield return new WaitForSeconds(1f);
        PlayerController.instance.gameObject.SetActive(false);
        gameOverScreen.SetActive(true);
    }

    /// <summary>
    /// Public so a caller can start it with StartCoroutine; one second later it reverses what
    /// WaitForGameOverScreen did.
    /// </summary>
    public IEnumerator ActivatePlayerAfterVideo()
    {
        yield return new WaitForSeconds(1f);
        gameOverScreen.SetActive(false);
        PlayerController.instance.gameObject.SetActive(true);
    }

    public void Respawn()
    {
        StartCoroutine("RespawnCo");
    }

    /// <summary>
    /// The player is hidden and the death particles play at its last spot; after 2.5 s it returns
    /// to respawnPosition and respawnRotation.
    /// </summary>
    public IEnumerator RespawnCo()
    {
        PlayerController.instance.gameObject.SetActive(false);
        deathParticles.transform.position = PlayerController.instance.transform.position;
        deathParticles.Play();

        yield return new WaitForSeconds(2.5f);

        PlayerController.instance.transform.position = PlayerController.instance.respawnPosition;
        PlayerController.instance.transform.rotation = PlayerController.instance.respawnRotation;
        // Clears any moving-platform parent set by PlayerController, so the player does not keep
        // following the platform after respawning.
        PlayerController.instance.transform.parent = null;

        PlayerController.instance.gameObject.SetActive(true);
        
        //reset flower count
        flowerCount = 0;

        // The health resets sit inside this loop, so they run once per HUD icon and are skipped
        // when flowerHUD is empty.
        foreach (GameObject flower in flowerHUD)
        {
            flower.SetActive(false);

            if (PlayerShootController.instance != null)
            {
                PlayerShootController.instance.playerHealth = 10f;
            }

            if (MagicSpellShoot.instance != null)
            {
                MagicSpellShoot.instance.bossKingHealth = 10f;
            }
        }

        // Each object goes back to the position it had at scene start and is reactivated, so
        // objects switched off during the life come back.
        for (int i = 0; i < objectsToReset.Length; i++)
        {
            objectsToReset[i].ResetObject();
            objectsToReset[i].gameObject.SetActive(true);
        }

        adsCount = adsCount + 1;
        // An interstitial is requested on every third respawn: counts 3, 6 and 9 show one, while
        // 1, 2 and 4 do not.
        if (adsCount % 3 == 0) //calling admob ad
        {
            admobdemo.instance.ShowInterstitialAd();
        }
    }

    void CheckCurrentLevel()
    {
        // Checks scene names Level1 to Level30. For a scene named Level7, currentLevel becomes 7;
        // a scene matching none leaves it at 0.
        for (int i = 1; i < levelAmount; i++)
        {
            if (SceneManager.GetActiveScene().name == "Level" + i) //check the PlayerPrefs key
            {
                currentLevel = i;
            }
        }
    }

    public void SaveMyGame()
    {
        //save if a level was completed
        int levelCompleted = currentLevel + 1;

        // Unlocks the next level by writing 1 under its key. Finishing Level30 gives 31, which is
        // not below levelAmount, so nothing is written.
        if (levelCompleted < levelAmount)
        {
            PlayerPrefs.SetInt("Level" + levelCompleted, 1);
        }

        //save flower count
        if (PlayerPrefs.GetInt("Level" + currentLevel + "_fCount") < flowerCount)
        {
            // Keeps the best count: GetInt returns 0 for a missing key, so the first finish with
            // any flowers stores them, and later finishes only overwrite it with a higher count.
            PlayerPrefs.SetInt("Level" + currentLevel + "_fCount", flowerCount);
        }

        //call ad onLevel finish
        admobdemo.instance.ShowInterstitialAd();
    }

    void HUD()
    {
        // Only switches icons on; RespawnCo is what turns them off again.
        for (int i = 0; i < flowerCount; i++)
        {
            flowerHUD[i].SetActive(true);
        }

        livesText.text = string.Empty + GameController.instance.totalLives;
    }

    public void FlowerPickParticles()
    {
        // The particles appear one unit to the right of the player on the x axis.
        pickParticles.transform.position = new Vector3(PlayerController.instance.transform.position.x + 1,
            PlayerController.instance.transform.position.y, PlayerController.instance.transform.position.z);
        pickParticles.Play();
    }

    //Pause panel function calls
    void PausePanelFunctions()
    {
        // Clearing first keeps each button from ending up with the same code-added listener twice
        // if this runs more than once.
        pauseBtn.GetComponent<Button>().onClick.RemoveAllListeners();
        resumeBtn.GetComponent<Button>().onClick.RemoveAllListeners();
        mainMenuBtn.GetComponent<Button>().onClick.RemoveAllListeners();
        levelsMenuBtn.GetComponent<Button>().onClick.RemoveAllListeners();

        pauseBtn.GetComponent<Button>().onClick.AddListener(() => { PauseGame(); });
        resumeBtn.GetComponent<Button>().onClick.AddListener(() => { Resume(); });

        // Loads scene build index 0, while the levels button loads index 1.
        mainMenuBtn.GetComponent<Button>().onClick.AddListener(() => { SceneManager.LoadScene(0); });
        levelsMenuBtn.GetComponent<Button>().onClick.AddListener(() => { SceneManager.LoadScene(1); });
    }

    public void PauseGame()
    {
        pauseScreen.SetActive(true);
        // Stops physics, deltaTime-scaled movement and the WaitForSeconds in this class until
        // Resume sets it back to 1.
        Time.timeScale = 0;

        MusicController.instance.PauseBgMusic();
    }

    public void Resume()
    {
        pauseScreen.SetActive(false);
        Time.timeScale = 1;

        MusicController.instance.UnpauseBgMusic();
    }

    /// <summary>
    /// Loads scene index 0, the same as DeactivateNoVideoAvailableScreen.
    /// </summary>
    public void NoWatchVideo()
    {
        SceneManager.LoadScene(0);
    }

    public void ActivateNoVideoAvailableScreen()
    {
        noVideoAvailableScreen.SetActive(true);
    }

    public void DeactivateNoVideoAvailableScreen()
    {
        SceneManager.LoadScene(0);
    }
}
