/*
 * Drives the main menu. It shows a banner ad, sets the music button sprite and music playback from
 * GameController.isMusicOn, and shows the get-life button only below 10 lives. The public methods
 * are button handlers: they load the levels menu, toggle music, open and close the life and
 * no-video panels, and open store pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    public static MainMenuController instance;

    [SerializeField]
    private Button musicBtn;

    /// <summary>
    /// Index 0 is shown while music is on and index 1 while it is off, so at least two entries are
    /// needed.
    /// </summary>
    [SerializeField]
    private Sprite[] musicBtnSprites;

    [SerializeField]
    private GameObject getLiveButton, getLivePanel;

    [SerializeField]
    private GameObject noVideoAvailablePanel;

    // Use this for initialization
    private void Start()
    {
        instance = this;
        admobdemo.instance.ShowBannerAd();

        if (GameController.instance.isMusicOn)
        {
            musicBtn.image.sprite = musicBtnSprites[0];
            MusicController.instance.PlayBgMusic();
        }
        else
        {
            musicBtn.image.sprite = musicBtnSprites[1];
            MusicController.instance.StopBgMusic();
        }

        // Below 10 lives the get-life button is shown; at 10 or more it is hidden.
        if (GameController.instance.totalLives < 10)
        {
            getLiveButton.SetActive(true);
        }
        else
        {
            getLiveButton.SetActive(false);
        }
    }

    public void LoadLevelMenu()
    {
        SceneManager.LoadScene(1);
    }

    public void MusicButton()
    {

        // Flips isMusicOn and saves it through GameController.Save, so the choice carries over to
        // the levels menu, which reads the same flag.
        if (GameController.instance.isMusicOn)
        {
            musicBtn.image.sprite = musicBtnSprites[1];

            MusicController.instance.StopBgMusic();

            GameController.instance.isMusicOn = false;
            GameController.instance.Save();
        }
        else
        {
            musicBtn.image.sprite = musicBtnSprites[0];

            MusicController.instance.PlayBgMusic();
            GameController.instance.isMusicOn = true;
            GameController.instance.Save();
        }

    }


    //live panel functions
    public void ActivateLivePanelWindow()
    {
        getLivePanel.SetActive(true);
    }

    public void DeactivateLivePanelWindow()
    {
        getLivePanel.SetActive(false);
    }

    public void ActivateNoVideoAvailable()
    {
        noVideoAvailablePanel.SetActive(true);
    }

    /// <summary>
    /// Closes both panels, leaving the player on the bare menu.
    /// </summary>
    public void DeactivateNoVideoAvailable()
    {
        noVideoAvailablePanel.SetActive(false);
        getLivePanel.SetActive(false);
    }

    public void Rateus()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.FenriZo.Black_Rampage");
    }

    public void PaidAppButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.FenriZo.Black_Rampage_Paid");
    }
}
