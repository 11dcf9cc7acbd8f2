using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    static bool MusicPlaying => Find("BackgroundMusic").GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void LevelStartsFromLevelSelectWithTimeBannerAndHud()
    {
        Start("Levels Menu");
        // Time is stopped before the click, so the check below shows that starting a level sets
        // timeScale back to 1.
        Time.timeScale = 0;
        Click("1");
        Assert.Equal("Level1", Scene);
        Assert.Equal(1, Time.timeScale);
        Assert.False(admobdemo.instance.bannerShown);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal("5", Find("LivesText").GetComponent<Text>().text);
    }

    [Fact]
    public void MoveStopAndJumpOnlyFromTheGround()
    {
        Start("Level1");
        Click("Move");
        Wait(1);
        float x = Player.transform.position.x;
        // One second of Move is expected to leave the player between x 4.5 and 5.5.
        Assert.InRange(x, 4.5f, 5.5f);
        Click("Stop");
        Wait(0.5f);
        Assert.Equal(x, Player.transform.position.x, 2);
        Click("Jump");
        Wait(0.3f);
        Assert.True(Player.transform.position.y > 2);
        Assert.True(Player.GetComponent<Animator>().GetBool("JumpRotate"));
        // A second jump while airborne must not lift the player. After 2.5 s the player is back on
        // the ground at y 0.5, and only then does space jump again.
        Program.Do("key space");
        Wait(2.5f);
        Assert.Equal(0.5f, Player.transform.position.y, 2);
        Assert.False(Player.GetComponent<Animator>().GetBool("JumpRotate"));
        Program.Do("key space");
        Wait(0.3f);
        Assert.True(Player.transform.position.y > 2);
    }

    [Fact]
    public void PlayerRidesTheMovingPlatformAndLeavesIt()
    {
        Start("Level1");
        Transform platform = Find("MovingPlatform").transform;
        // Placed just above the platform, the player lands on it and is expected to become its
        // child, keeping the same x offset while it moves.
        Put(platform.position.x, 0.6f);
        Wait(0.5f);
        Assert.Same(platform, Player.transform.parent);
        float offset = Player.transform.position.x - platform.position.x;
        Wait(1);
        Assert.Equal(offset, Player.transform.position.x - platform.position.x, 2);
        Click("Move");
        Wait(1);
        Assert.Null(Player.transform.parent);
        Assert.True(Player.transform.position.x > 16);
        Assert.Equal(0.5f, Player.transform.position.y, 2);
    }

    [Fact]
    public void FlowerPickupCountsShowsItsIconAndPlaysEffects()
    {
        Start("Level1");
        // The first flower pickup is collected at x 2.9. The level starts with three pickups, as
        // the respawn test shows.
        Put(2.9f);
        Wait(0.1f);
        Assert.Equal(1, GameManager.instance.flowerCount);
        Assert.NotNull(Find("FlowerIcon1"));
        Assert.Null(Find("FlowerIcon2"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("FlowerPickup").Length);
        Assert.Equal(1, Lines("Particles: PickParticles"));
        Assert.Equal(1, Lines("Audio: FlowerSound plays"));
    }

    [Fact]
    public void EnemyDeathCostsASavedLifeAndRespawnsAfterTwoAndAHalfSecondsWithResets()
    {
        Start("Level1");
        Put(2.9f);
        Wait(0.1f);
        // The player dies at (13, -4.5), and the saved TotalLives falls from 5 to 4.
        Put(13, -4.5f);
        Wait(0.1f);
        Assert.Equal(4, PlayerPrefs.GetInt("TotalLives"));
        Assert.Equal(1, Lines("Particles: DeathParticles"));
        Wait(2.3f);
        Assert.False(Player.gameObject.activeSelf);
        Wait(0.2f);
        Assert.True(Player.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0.5f), Player.transform.position);
        Assert.Equal(0, GameManager.instance.flowerCount);
        Assert.Null(Find("FlowerIcon1"));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("FlowerPickup").Length);
    }

    [Fact]
    public void EveryThirdRespawnShowsAnInterstitial()
    {
        Start("Level1");
        var shown = new List<int>();
        for (int i = 0; i < 6; i++)
        {
            int before = admobdemo.instance.interstitialsShown;
            // Six respawns in a row: an interstitial on exactly two of them, three respawns apart,
            // fits one every third.
            GameManager.instance.Respawn();
            Wait(2.6f);
            if (admobdemo.instance.interstitialsShown > before) shown.Add(i);
        }
        Assert.Equal(2, shown.Count);
        Assert.Equal(3, shown[1] - shown[0]);
    }

    [Fact]
    public void AtZeroLivesGameOverShowsAndAVideoGivesALifeAndPlayGoesOn()
    {
        PlayerPrefs.SetInt("TotalLives", 1);
        Start("Level1");
        Put(13, -4.5f);
        // With one life, the death takes it to zero. The game-over screen is absent at 1 s and
        // present by 3.4 s.
        Wait(0.9f);
        Assert.Null(Find("GameOverScreen"));
        Wait(2.5f);
        Assert.False(Player.gameObject.activeSelf);
        Assert.NotNull(Find("GameOverScreen"));
        Click("WatchVideoButton");
        Assert.Equal(1, PlayerPrefs.GetInt("TotalLives"));
        Wait(1.1f);
        Assert.True(Player.gameObject.activeSelf);
        Assert.Null(Find("GameOverScreen"));
    }

    [Fact]
    public void GameOverNoThanksOrNoVideoGoesToTheMainMenu()
    {
        PlayerPrefs.SetInt("TotalLives", 0);
        Start("Level1");
        Wait(1.1f);
        Click("NoThanksButton");
        Assert.Equal("Main Menu", Scene);

        // With ads unsupported, the video button opens the no-video screen instead, and the lives
        // stay at 0.
        Advertisement.isSupported = false;
        Advertisement.isInitialized = false;
        Start("Level1");
        Wait(1.1f);
        Click("WatchVideoButton");
        Assert.Equal(0, GameController.instance.totalLives);
        Assert.NotNull(Find("NoVideoScreen"));
        Click("CloseButton");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void LevelEndUnlocksTheNextKeepsTheBestFlowerCountAndOpensLevelSelect()
    {
        // A saved best of 2 against one flower picked this run means the saved count must stay 2.
        PlayerPrefs.SetInt("Level1_fCount", 2);
        Start("Level1");
        int ads = admobdemo.instance.interstitialsShown;
        Put(2.9f);
        Wait(0.1f);
        // Reaching x 72 ends the level: it unlocks Level2 at once and shows one more interstitial,
        // and 0.4 s later the level select is loaded.
        Put(72);
        Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level1_fCount"));
        Assert.Equal(ads + 1, admobdemo.instance.interstitialsShown);
        Wait(0.4f);
        Assert.Equal("Levels Menu", Scene);
        Engine.Frame();
        LevelButton[] buttons = Object.FindObjectsOfType<LevelButton>();
        Assert.True(buttons[1].GetComponent<Button>().interactable);
        Assert.True(buttons[0].star2.activeSelf);
    }

    [Fact]
    public void LevelEndSavesAHigherFlowerCountAndUnlocksNothingPastLevel30()
    {
        // Runs the first scene of Scenes.All and the builder of Scenes.All[2] under the name
        // Level30, so the level end runs as level 30.
        Engine.Start(new List<(string, Action)> { Scenes.All[0], ("Level30", Scenes.All[2].build) });
        Engine.Frame();
        SceneManager.LoadScene("Level30");
        Engine.Run(0.04f);
        Put(2.9f);
        Wait(0.1f);
        Put(72);
        Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Level30_fCount"));
        // GetInt gives the default -1 only when the key was never saved, so Level31 must stay
        // unwritten.
        Assert.Equal(-1, PlayerPrefs.GetInt("Level31", -1));
    }

    [Fact]
    public void PauseStopsTimeAndMusicResumeRestartsBothAndPauseButtonsLoadMenus()
    {
        Start("Level1");
        Click("Move");
        Click("PauseButton");
        float x = Player.transform.position.x;
        Assert.Equal(0, Time.timeScale);
        Assert.False(MusicPlaying);
        Wait(1);
        // With timeScale 0, the player does not move for a full second. After Resume, the player
        // covers more than 2 units in 0.5 s.
        Assert.Equal(x, Player.transform.position.x);
        Click("ResumeButton");
        Assert.Null(Find("PauseScreen"));
        Assert.True(MusicPlaying);
        Wait(0.5f);
        Assert.True(Player.transform.position.x > x + 2);
        Click("PauseButton");
        Click("LevelsMenuButton");
        Assert.Equal("Levels Menu", Scene);

        Start("Level1");
        Click("PauseButton");
        Click("MainMenuButton");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void CannonAndArrowMachineFireWithinTenUnitsAndTheirShotsFlyLeftAndVanish()
    {
        Start("Level1");
        Find("GroundCanon").GetComponent<GroundCanon>().chanceShoot = 0;
        Find("ArrowMachine").GetComponent<ShootMechineController>().chanceShoot = 0;
        Player.GetComponent<Rigidbody2D>().gravityScale = 0;
        Wait(0.5f);
        Assert.Equal(0, Clones("Cannonball") + Clones("Arrow"));
        Put(38, 5);
        Wait(0.1f);
        // Standing at (38, 5) for 0.1 s should draw exactly one shot from each machine, and moving
        // away straight after keeps it at one.
        Put(0, 5);
        Assert.Equal(1, Clones("Cannonball"));
        Assert.Equal(1, Clones("Arrow"));
        Assert.Equal(90, Find("Arrow(Clone)").transform.eulerAngles.z);
        Wait(1);
        // Measured from x 45.4, the arrow must have flown left between 8 and 9.6 units in one
        // second. The cannonball, measured from 39.4, must have flown between 6 and 7.2.
        Assert.InRange(At("Arrow(Clone)").x, 45.4f - 8 * 1.2f, 45.4f - 8);
        Assert.InRange(At("Cannonball(Clone)").x, 39.4f - 6 * 1.2f, 39.4f - 6);
        Wait(3);
        Assert.Equal(0, Clones("Cannonball") + Clones("Arrow"));
        Put(38, 5);
        Wait(0.1f);
        Player.gameObject.SetActive(false);
        Wait(0.04f);
        Assert.Equal(0, Clones("Cannonball") + Clones("Arrow"));
    }

    [Fact]
    public void StickNailMovesOnlyWhileThePlayerIsInRangeWithItsEffectOncePerEntry()
    {
        Start("Level1");
        Player.GetComponent<Rigidbody2D>().gravityScale = 0;
        Put(45, 8);
        Wait(0.2f);
        // x 51 is in the nail's range and x 45 is not. The nail holds y 5 at 45, moves down while
        // the player is at 51, and holds its new y once the player leaves.
        Assert.Equal(5, At("Nail").y);
        Put(51, 8);
        Wait(0.2f);
        Put(45, 8);
        Wait(0.02f);
        float y = At("Nail").y;
        Assert.True(y < 5);
        Wait(0.2f);
        Assert.Equal(y, At("Nail").y);
        Put(51, 8);
        Wait(0.1f);
        Assert.Equal(2, Lines("Particles: StickParticles"));
        Assert.Equal(2, Lines("Audio: StickSound plays"));
    }

    [Fact]
    public void StoneRollsOnceThePlayerIsNearKillsAndStopsOnRespawn()
    {
        Start("Level1");
        Put(18);
        Wait(1);
        // At x 18 the stone stays at 30. At x 22 it rolls and kills the player, costing a life,
        // and the respawn puts it back at 30 with speed 0.
        Assert.Equal(30, At("Stone").x, 2);
        Put(22);
        Wait(4);
        Assert.Equal(4, GameController.instance.totalLives);
        Wait(2.5f);
        Assert.Equal(30, At("Stone").x, 2);
        Assert.Equal(0, StoneRoll.instance.speed);
    }

    [Fact]
    public void SceneryMovesTurnsSwingsWalksFlashesAndIsGraded()
    {
        Start("Level1");
        var platform = new List<float>();
        var flash = new List<float>();
        var axe = new List<float>();
        float blades = Find("Blades").transform.eulerAngles.z;
        for (int i = 0; i < 250; i++)
        {
            Engine.Frame();
            platform.Add(At("MovingPlatform").x);
            flash.Add(Find("LightningFlash").GetComponent<Image>().color.a);
            // Maps the angle into -180..180 so the swing can be checked both ways: 315 gives (495
            // % 360) - 180 = -45.
            axe.Add((Find("SwingingAxe").transform.eulerAngles.z + 180) % 360 - 180);
            if (i == 24) Assert.Equal(blades + 90, Find("Blades").transform.eulerAngles.z, 1);
        }
        Assert.Equal(45, axe.Max(), 0);
        Assert.Equal(-45, axe.Min(), 0);
        Assert.Equal(66 - 5, At("Monster").x, 0);
        // The platform reaches x 15 and, after the first 100 frames, gets down to x 11.
        Assert.Equal(15, platform.Max(), 3);
        Assert.Equal(11, platform.Skip(100).Min(), 3);
        // The flash stays fully opaque for the first 195 frames and reaches alpha 0 at some point
        // after frame 200.
        Assert.All(flash.Take(195), a => Assert.Equal(1, a));
        Assert.Contains(0, flash.Skip(200));
        Color[] colors = Find("Background").GetComponent<MeshFilter>().mesh.colors;
        // Color does not override Equals, so each field is compared exactly: vertex 0 must be (0,
        // 0, 0.3) and vertex 3 (0.5, 0.8, 1), both with alpha 1.
        Assert.Equal(new Color(0, 0, 0.3f), colors[0]);
        Assert.Equal(new Color(0.5f, 0.8f, 1), colors[3]);
    }
}
