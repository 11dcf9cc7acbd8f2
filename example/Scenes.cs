// The host's scenes, in build order, each built in code with the objects its scripts look up and
// the fields set as the Inspector would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public const int GroundLayer = 8;

    public static readonly List<(string name, Action build)> All = new List<(string, Action)>
    {
        ("Main Menu", MainMenu), ("Levels Menu", LevelsMenu), ("Level1", Level1), ("Level2", Level2), ("Level3", Level3),
    };

    public static void Start() => Engine.Start(All);

    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static GameObject Box(string name, float x, float y, float w, float h, string tag = "Untagged", bool trigger = false, GameObject parent = null)
    {
        GameObject g = Obj(name, x, y, parent, tag: tag);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return g;
    }

    static Button Btn(string name, UnityAction onClick = null, GameObject parent = null)
    {
        GameObject g = Obj(name, parent: parent);
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static T Part<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent: parent).AddComponent<T>();

    // Sets a private [SerializeField] field.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static void MainMenu()
    {
        var game = Part<GameController>("GameController");
        game.totalLives = 5;
        game.isMusicOn = true;
        var music = Part<MusicController>("MusicController");
        Set(music, "bgMusic", Part<AudioSource>("BackgroundMusic", music.gameObject));
        var ads = Part<UnityAds_Controller>("UnityAds_Controller");
        Set(ads, "androidGameId", "1234567");
        Set(ads, "testMode", true);
        Set(ads, "placementId_video", "video");
        Set(ads, "placementId_rewardedVideo", "rewardedVideo");
        Part<admobdemo>("admobdemo");
        Part<TimeScale>("TimeScale");

        var menu = Part<MainMenuController>("MainMenuController");
        Btn("PlayButton", menu.LoadLevelMenu);
        Set(menu, "musicBtn", Btn("MusicButton", menu.MusicButton));
        Set(menu, "musicBtnSprites", new[] { new Sprite("MusicOn"), new Sprite("MusicOff") });
        Set(menu, "getLiveButton", Btn("GetLifeButton", menu.ActivateLivePanelWindow).gameObject);
        GameObject panel = Obj("GetLifePanel", active: false);
        Btn("WatchVideoButton", () => UnityAds_Controller.instance.ShowRewardedAd(), panel);
        Btn("ClosePanelButton", menu.DeactivateLivePanelWindow, panel);
        Set(menu, "getLivePanel", panel);
        GameObject noVideo = Obj("NoVideoPanel", active: false);
        Btn("CloseNoVideoButton", menu.DeactivateNoVideoAvailable, noVideo);
        Set(menu, "noVideoAvailablePanel", noVideo);
        Btn("RateUsButton", menu.Rateus);
        Btn("PaidAppButton", menu.PaidAppButton);
        Btn("VideoAdButton", () => UnityAds_Controller.instance.ShowVideoAd());
    }

    static void LevelsMenu()
    {
        Part<TimeScale>("TimeScale");
        GameObject prefab = Engine.Prefab("LevelButton");
        prefab.tag = "LevelButton";
        prefab.AddComponent<Image>();
        prefab.AddComponent<Button>();
        var button = prefab.AddComponent<LevelButton>();
        button.levelText = Part<Text>("Text", prefab);
        button.star1 = Obj("Star1", parent: prefab, active: false);
        button.star2 = Obj("Star2", parent: prefab, active: false);
        button.star3 = Obj("Star3", parent: prefab, active: false);

        var levels = Part<LevelManager>("LevelManager");
        levels.levelButton = prefab;
        levels.buttonsContainer = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        levels.levelList = Enumerable.Range(1, 3)
            .Select(i => new LevelManager.Level { LevelText = i.ToString(), Unlocked = i == 1 ? 1 : 0, IsInteractable = i == 1 }).ToList();
        Btn("ShareButton").onClick.AddListener(Part<GeneralShareScreenshot>("Share").ButtonShare);
    }

    static void Ground(float from, float to) => Box("Ground", (from + to) / 2, -1, to - from, 2).layer = GroundLayer;

    // What every level has: the player and its buttons, the HUD and screens, three flowers and the end.
    static GameManager Level(float end)
    {
        Part<TimeScale>("TimeScale");
        GameObject p = Box("Player", 0, 0.5f, 1, 1, "Player");
        p.AddComponent<Rigidbody2D>();
        p.AddComponent<Animator>();
        var player = p.AddComponent<PlayerController>();
        player.playerSpeed = 250;
        player.playerJumpHeight = 500;
        player.groundCheck = Obj("GroundCheck", 0, -0.5f, p).transform;
        player.groundCheckRadius = 0.1f;
        player.whatIsGround = 1 << GroundLayer;
        player.flowerSFX = Part<AudioSource>("FlowerSound", p);
        Btn("Move", player.MoveFunction);
        Btn("Stop", player.MoveNoFunction);
        Btn("Jump", player.JumpFunction);
        Btn("JumpRelease", player.JumpNoFunction);

        var gm = Part<GameManager>("GameManager");
        gm.livesText = Part<Text>("LivesText");
        gm.flowerHUD = Enumerable.Range(1, 3).Select(i => Obj("FlowerIcon" + i, active: false)).ToArray();
        foreach (int x in new[] { 3, 5, 7 }) Box("Flower", x, 0.5f, 0.5f, 0.5f, "FlowerPickup", true).AddComponent<ResetOnRespawn>();
        gm.deathParticles = Part<ParticleSystem>("DeathParticles");
        gm.pickParticles = Part<ParticleSystem>("PickParticles");
        Set(gm, "pauseBtn", Btn("PauseButton"));
        gm.pauseScreen = Obj("PauseScreen", active: false);
        Set(gm, "resumeBtn", Btn("ResumeButton", parent: gm.pauseScreen));
        Set(gm, "mainMenuBtn", Btn("MainMenuButton", parent: gm.pauseScreen));
        Set(gm, "levelsMenuBtn", Btn("LevelsMenuButton", parent: gm.pauseScreen));
        gm.gameOverScreen = Obj("GameOverScreen", active: false);
        Btn("WatchVideoButton", () => UnityAds_Controller.instance.ShowRewardedAd(), gm.gameOverScreen);
        Btn("NoThanksButton", gm.NoWatchVideo, gm.gameOverScreen);
        gm.noVideoAvailableScreen = Obj("NoVideoScreen", active: false);
        Btn("CloseButton", gm.DeactivateNoVideoAvailableScreen, gm.noVideoAvailableScreen);
        Box("LevelEnd", end, 0.5f, 1, 1, "LevelEnd", true);
        return gm;
    }

    // A projectile prefab flying left (or right, for a negative speed) that vanishes after 4 s.
    static GameObject Projectile(string name, string tag, float speed)
    {
        GameObject g = Engine.Prefab(name);
        g.tag = tag;
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.isTrigger = true;
        g.AddComponent<ShootArrowController>().movementSpeed = speed;
        return g;
    }

    // Traps and scenery: a pit crossed on a moving platform, a rolling stone, a cannon, an arrow
    // machine, a stick nail, rotating blades, a swinging axe, a walking monster, lightning and a
    // gradient background.
    static void Level1()
    {
        Level(72);
        Ground(-5, 10);
        Ground(16, 75);
        GameObject platform = Box("MovingPlatform", 11, -0.25f, 2, 0.5f, "MovingPlatform");
        var mover = Part<MovingObjects>("PlatformMover");
        mover.objectToMove = platform;
        mover.startPoint = Obj("PlatformStart", 11, -0.25f).transform;
        mover.endPoint = Obj("PlatformEnd", 15, -0.25f).transform;
        mover.moveSpeed = 2;
        Box("Enemy", 13, -5, 6, 1, "Enemy", true);

        GameObject stone = Box("Stone", 30, 0.5f, 1, 1, "Rocks");
        stone.AddComponent<Rigidbody2D>();
        stone.AddComponent<StoneRoll>();
        stone.AddComponent<ResetOnRespawn>();

        var cannon = Part<GroundCanon>("GroundCanon");
        cannon.transform.position = new Vector3(40, 0.5f);
        cannon.gameObject.AddComponent<Animator>();
        cannon.cannonProjectile = Projectile("Cannonball", "Enemy", 6);
        cannon.shootPoint = Obj("ShootPoint", -0.6f, 0, cannon.gameObject).transform;
        cannon.shootTime = 2;
        cannon.chanceShoot = 3;

        var arrows = Part<ShootMechineController>("ArrowMachine");
        arrows.transform.position = new Vector3(46, 1.5f);
        arrows.arrowProjectile = Projectile("Arrow", "Enemy", 8);
        arrows.shootPoint = Obj("ShootPoint", -0.6f, 0, arrows.gameObject).transform;
        arrows.shootTime = 1.5f;
        arrows.chanceShoot = 3;

        var nail = Part<StickNailAI>("StickNail");
        nail.transform.position = new Vector3(52, 0);
        nail.objectToMove = Box("Nail", 52, 5, 0.5f, 1, "Enemy", true);
        nail.startPoint = Obj("NailStart", 52, 5).transform;
        nail.endPoint = Obj("NailEnd", 52, 0.5f).transform;
        nail.playerRange = 3;
        nail.stickParticles = Part<ParticleSystem>("StickParticles");
        nail.stickSFX = Part<AudioSource>("StickSound");

        var blades = Part<RotationObject>("BladeMount");
        blades.rotatingBlades = Box("Blades", 57, 2.5f, 1, 1, "Enemy", true);
        blades.speed = 180;
        var axe = Part<Oscillation>("SwingingAxe");
        axe.transform.position = new Vector3(60, 4);
        axe.from = new Vector3(0, 0, -45);
        axe.to = new Vector3(0, 0, 45);
        axe.speed = 0.5f;
        GameObject monster = Box("Monster", 66, 0.5f, 1, 1, "Enemy", true);
        monster.AddComponent<MonsterBoss>().speed = -1;
        monster.AddComponent<ResetOnRespawn>();

        Part<LightningEffect>("Lightning").lightningImg = Part<Image>("LightningFlash");
        var sky = Part<GradiantColor>("Background");
        sky.color1 = new Color(0, 0, 0.3f);
        sky.color2 = new Color(0.5f, 0.8f, 1);
        sky.gameObject.AddComponent<MeshFilter>().mesh = new Mesh
        {
            name = "Background",
            vertices = new[] { new Vector3(0, 0), new Vector3(1, 0), new Vector3(0, 1), new Vector3(1, 1) },
        };
    }

    // The boss king, fought with the player's gun.
    static void Level2()
    {
        GameManager gm = Level(40);
        Ground(-5, 45);
        GameObject p = GameObject.Find("Player");
        var gun = p.AddComponent<PlayerShootController>();
        gun.playerShootProjectile = Projectile("PlayerBullet", "PlayerBullet", -12);
        gun.shootTime = 0.3f;
        gun.playerShootPoint = Obj("ShootPoint", 0.7f, 0, p).transform;
        gun.playerSlider = Part<Slider>("PlayerSlider");
        gun.hitParticles = Part<ParticleSystem>("PlayerHitParticles", p);
        gun.playerShootSound = Part<AudioSource>("PlayerShootSound");
        gun.playerHitSound = Part<AudioSource>("PlayerHitSound");

        GameObject king = Box("BossKing", 25, 3, 2, 6, "BossKing");
        king.AddComponent<Rigidbody2D>().gravityScale = 0;
        var boss = king.AddComponent<MagicSpellShoot>();
        boss.magicSpellProjectile = Projectile("BossSpell", "BossKingBullet", 6);
        boss.shootPoint = Obj("ShootPoint", -1.2f, -2.3f, king).transform;
        boss.shootTime = 1.5f;
        boss.chanceShoot = 3;
        boss.door = Obj("Door", 30, 1);
        boss.bossKingSlider = Part<Slider>("BossSlider");
        boss.hitParticles = Part<ParticleSystem>("BossHitParticles", king);
        boss.finalBlast = Part<ParticleSystem>("FinalBlast");
        boss.finalBlast.transform.position = king.transform.position;
        boss.bossKingHitSound = Part<AudioSource>("BossHitSound");
    }

    // The skull boss patrolling its waypoints, with an Enemy walking into its path.
    static void Level3()
    {
        Level(40);
        Ground(-5, 45);
        GameObject s = Box("SkullBoss", 20, 4, 2, 2, "SkullBoss");
        s.AddComponent<Rigidbody2D>().gravityScale = 0;
        var skull = s.AddComponent<SkullBoss>();
        skull.waypoints = new[] { 14f, 26f, 20f }.Select((x, i) => Obj("Waypoint" + (i + 1), x, 4).transform).ToArray();
        skull.speed = 0.05f;
        skull.shootPoint = Obj("ShootPoint", 0, -0.5f, s).transform;
        GameObject spell = Engine.Prefab("SkullSpell");
        spell.tag = "SpellTag";
        spell.AddComponent<BoxCollider2D>().isTrigger = true;
        spell.AddComponent<Rigidbody2D>().gravityScale = 0;
        skull.spellProjectile = spell;
        skull.skullClose = new Sprite("SkullClosed");
        skull.skullOpen = new Sprite("SkullOpen");
        skull.skullBossMain = Obj("SkullFace", parent: s);
        skull.skullBossMain.AddComponent<SpriteRenderer>().sprite = skull.skullClose;
        GameObject walker = Box("Enemy", 50, 4, 1, 1, "Enemy", true);
        walker.AddComponent<MonsterBoss>().speed = -0.5f;
    }
}
