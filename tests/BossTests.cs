using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    [Fact]
    public void BossKingFiresWithinFifteenAndLosesHalfAHealthPerBulletUntilItsFinalBlast()
    {
        Start("Level2");
        MagicSpellShoot boss = MagicSpellShoot.instance;
        // With chanceShoot at 0, the test expects no spell while the player is at the start, and
        // one within 0.1 s once the player stands at x 12.
        boss.chanceShoot = 0;
        Wait(0.5f);
        Assert.Equal(0, Clones("BossSpell"));
        Put(12);
        Wait(0.1f);
        Assert.Equal(1, Clones("BossSpell"));
        Put(0);
        for (int i = 1; i <= 20; i++)
        {
            // Each bullet is placed on the boss and given one frame. The slider must then read 10
            // - 0.5 * i, so the twentieth hit takes it from 10 to 0.
            Object.Instantiate(PlayerShootController.instance.playerShootProjectile, boss.transform.position, Quaternion.identity);
            Engine.Frame();
            Assert.Equal(10 - i * 0.5f, boss.bossKingSlider.value);
        }
        Assert.False(boss.gameObject.activeSelf);
        Assert.Equal(0, Clones("PlayerBullet"));
        Assert.Equal(20, Lines("Particles: BossHitParticles"));
        Assert.Equal(20, Lines("Audio: BossHitSound plays"));
        Assert.Equal(1, Lines("Particles: FinalBlast"));
    }

    [Fact]
    public void PlayerShootsWhileJumpingAndRespawnsWithBothHealthsBackAtZeroHealth()
    {
        Start("Level2");
        PlayerShootController gun = PlayerShootController.instance;
        Click("Jump");
        Wait(0.5f);
        Assert.True(gun.isPlayerShoot);
        Wait(1.2f);
        Assert.False(gun.isPlayerShoot);
        int shots = Clones("PlayerBullet");
        Assert.True(shots >= 3);
        Wait(1);
        // Bullets fired equal those still flying plus those that hit, and each hit costs the boss
        // 0.5 health: health 9 means two hits.
        Assert.Equal(shots, Clones("PlayerBullet") + (int)((10 - MagicSpellShoot.instance.bossKingHealth) * 2));

        GameObject spell = MagicSpellShoot.instance.magicSpellProjectile;
        Object.Instantiate(spell, Player.transform.position, Quaternion.identity);
        Engine.Frame();
        Assert.Equal(9, gun.playerSlider.value);
        Assert.Equal(1, Lines("Audio: PlayerHitSound plays"));
        gun.playerHealth = 1;
        Object.Instantiate(spell, Player.transform.position, Quaternion.identity);
        Wait(2.6f);
        Assert.True(Player.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0.5f), Player.transform.position);
        Assert.Equal(10, gun.playerHealth);
        Assert.Equal(10, MagicSpellShoot.instance.bossKingHealth);
        Assert.Equal(5, GameController.instance.totalLives);
    }

    [Fact]
    public void SkullBossStopsAtEachWaypointFiresAnAimedBurstWithItsMouthOpenAndWraps()
    {
        Start("Level3");
        SkullBoss skull = SkullBoss.instance;
        SpriteRenderer face = skull.skullBossMain.GetComponent<SpriteRenderer>();
        Find("Enemy").SetActive(false);
        Player.GetComponent<Rigidbody2D>().gravityScale = 0;
        Put(-60);
        Wait(3.5f);
        Assert.Equal(14, skull.transform.position.x);
        Assert.Equal(1, skull.curPosition);
        Assert.Equal("SkullOpen", face.sprite.name);
        Vector3 aim = Find("SkullSpell(Clone)").GetComponent<Rigidbody2D>().velocity;
        Assert.Equal((Player.transform.position - skull.transform.position).normalized * 10, aim);
        Wait(2.5f);
        Assert.InRange(Clones("SkullSpell"), 3, 4);
        Assert.Equal("SkullClosed", face.sprite.name);
        Wait(5);
        Assert.Equal(14, skull.transform.position.x);
        Wait(24);
        Assert.Equal(0, skull.curPosition);
        Assert.InRange(skull.transform.position.x, 14, 19.5f);
    }

    [Fact]
    public void SkullSpellsKillThePlayerAndTheSkullDiesOnAnEnemy()
    {
        Start("Level3");
        Wait(6);
        Assert.Equal(4, PlayerPrefs.GetInt("TotalLives"));
        Vector3 skull = SkullBoss.instance.transform.position;
        Find("Enemy").transform.position = skull;
        Engine.Frame();
        Assert.False(SkullBoss.instance.gameObject.activeSelf);
        Assert.Contains($"Particles: DeathParticles at {skull}", log.ToString());
    }
}
