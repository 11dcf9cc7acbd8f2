/*
 * Exercises the main menu and level-select scenes end to end through the GameTest harness. Each
 * test loads a scene with Start, drives it with Click and Program.Do key presses, then checks
 * scene objects, saved PlayerPrefs values, the singleton controllers and the text collected in
 * log. Preferences written before Start are read when the scene loads, and a second Start in one
 * test reloads the scene with whatever was saved so far. Ad, store and share calls are checked
 * only through the lines they leave in log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Looks the button up on every access, so it shows the sprite after the latest Click or Start.
    /// </summary>
    static Sprite MusicSprite => Find("MusicButton").GetComponent<Image>().sprite;
    static bool MusicPlaying => Find("BackgroundMusic").GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void MainMenuOpensWithBannerMusicAndGetLifeBelowTenLives()
    {
        Start();
        Assert.True(admobdemo.instance.bannerShown);
        Assert.True(MusicPlaying);
        Assert.Equal("MusicOn", MusicSprite.name);
        Assert.NotNull(Find("GetLifeButton"));

        // Ten lives must hide the get-life button, while the starting count shows it; saving both
        // values before the second Start makes the reloaded menu pick them up.
        PlayerPrefs.SetInt("TotalLives", 10);
        PlayerPrefs.SetInt("MusicOn", 0);
        Start();
        Assert.False(MusicPlaying);
        Assert.Equal("MusicOff", MusicSprite.name);
        Assert.Null(Find("GetLifeButton"));
    }

    [Fact]
    public void MusicChoiceIsSavedAndReadByLevelSelectAndRestart()
    {
        Start();
        Click("MusicButton");
        Assert.False(MusicPlaying);
        Assert.Equal("MusicOff", MusicSprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
        // Music stays silent after moving to level select, so that scene follows the choice just
        // saved.
        Click("PlayButton");
        Assert.False(MusicPlaying);

        // The reload shows the off choice reaches GameController through PlayerPrefs, and clicking
        // again turns music back on and saves 1.
        Start();
        Assert.False(GameController.instance.isMusicOn);
        Click("MusicButton");
        Assert.True(MusicPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
    }

    [Fact]
    public void PlayOpensLevelSelectEscapeGoesBackThenQuits()
    {
        Start();
        Click("PlayButton");
        Assert.Equal("Levels Menu", Scene);
        // The first escape returns from level select; only a second one, on the main menu, sets
        // Engine.quit.
        Program.Do("key escape");
        Assert.Equal("Main Menu", Scene);
        Assert.False(Engine.quit);
        Program.Do("key escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GetLifePanelOpensClosesAndRewardedVideoAddsASavedLife()
    {
        Start();
        Click("GetLifeButton");
        Click("ClosePanelButton");
        Assert.Null(Find("GetLifePanel"));
        Click("GetLifeButton");
        Click("WatchVideoButton");
        // Lives start at 5, as the no-video test confirms, so one watched video gives 6 both in
        // memory and in PlayerPrefs.
        Assert.Equal(6, GameController.instance.totalLives);
        Assert.Equal(6, PlayerPrefs.GetInt("TotalLives"));
        Assert.Null(Find("GetLifePanel"));
    }

    [Fact]
    public void WithNoVideoReadyTheNoVideoPanelShowsAndItsCloseShutsBoth()
    {
        // With ads unsupported no video is ready, so the count stays at 5 and the no-video panel
        // opens instead.
        Advertisement.isSupported = false;
        Start();
        Click("GetLifeButton");
        Click("WatchVideoButton");
        Assert.Equal(5, GameController.instance.totalLives);
        Assert.NotNull(Find("NoVideoPanel"));
        Click("CloseNoVideoButton");
        Assert.Null(Find("NoVideoPanel"));
        Assert.Null(Find("GetLifePanel"));
    }

    [Fact]
    public void RateUsAndPaidAppOpenTheirStoreAddresses()
    {
        Start();
        Click("RateUsButton");
        Click("PaidAppButton");
        // The trailing newline pins this address to end here, so the paid app's longer address
        // cannot satisfy it.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.FenriZo.Black_Rampage\n", log.ToString());
        Assert.Contains("details?id=com.FenriZo.Black_Rampage_Paid", log.ToString());
    }

    [Fact]
    public void AdsControllerIsOneInstanceInitializedOnceAndShowsTheVideo()
    {
        Start();
        UnityAds_Controller ads = UnityAds_Controller.instance;
        Click("PlayButton");
        // Leaving for level select and escaping back reloads the main menu, yet the controller
        // must remain the same single object.
        Program.Do("key escape");
        Assert.Same(ads, UnityAds_Controller.instance);
        Assert.Single(Object.FindObjectsOfType<UnityAds_Controller>());
        Click("VideoAdButton");
        string text = log.ToString();
        // Exactly one initialization line may appear across both main-menu loads.
        Assert.Single(text.Split('\n'), l => l.StartsWith("Ads: SDK initialized"));
        Assert.Contains("Ads: video video shown", text);
    }

    [Fact]
    public void LevelSelectShowsLockStarsFromSavedProgressAndLoadsALevel()
    {
        // A saved count of 2 for level 1 should light star2 but not star3.
        PlayerPrefs.SetInt("Level1_fCount", 2);
        Start("Levels Menu");
        LevelButton[] buttons = Object.FindObjectsOfType<LevelButton>();
        Assert.Equal(new[] { "1", "2", "3" }, buttons.Select(b => b.levelText.text));
        // Only level 1 is unlocked, so clicking "2" leaves the scene unchanged while "1" loads
        // Level1.
        Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.GetComponent<Button>().interactable));
        Assert.True(buttons[0].star2.activeSelf);
        Assert.False(buttons[0].star3.activeSelf);
        Assert.False(buttons[1].star1.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level2"));
        Click("2");
        Assert.Equal("Levels Menu", Scene);
        Click("1");
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void ShareWritesAPngAndSendsTheUnlockedLevelCount()
    {
        PlayerPrefs.SetInt("Level1", 1);
        PlayerPrefs.SetInt("Level2", 1);
        Start("Levels Menu");
        Click("ShareButton");
        // Takes the newest png in persistentDataPath, so older files there do not affect the
        // check.
        string png = Directory.GetFiles(Application.persistentDataPath, "*.png").OrderBy(File.GetLastWriteTime).Last();
        // The first four bytes must be the PNG file signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        Assert.Contains($"type=image/jpeg extras: android.content.Intent.EXTRA_STREAM=file://{png}", log.ToString());
        // Two unlocked levels put the count 2 into the shared text.
        Assert.Contains("Am in LEVEL2", log.ToString());
    }
}
