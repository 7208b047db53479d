/*
 * Drives the game through text commands such as click, press, hold and wait, sent with Host.Run,
 * and checks what follows. Results are read from the status string each command returns (sounds,
 * sprite, UI text), from the game's static fields and from the components on Engine.objects. Begin
 * resets the player's and the shop's static stats, loads a scene and lets it run briefly. The
 * helpers then find the player and the enemies, and each test plays one job and asserts on the
 * outcome.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of ../shared/JOBS.md, played through the start: its scenes, its commands, the stand-in's frames.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Puts the static stats back to their starting values before the scene loads, because values
    /// changed by an earlier test would otherwise carry over. The short wait lets the new scene run
    /// a few frames before a test acts.
    /// </summary>
    static void Begin(string scene)
    {
        Character2DController.maxHealth = 100;
        Character2DController.attackDamage = 15;
        Character2DController.MovementSpeed = 4;
        Character2DController.shield = 0;
        ShopManagerScript.coins = 0;
        Host.Begin(scene);
        Host.Run("wait 0.05");
    }

    /// <summary>
    /// Checks every object in Engine.objects for a T and drops the objects without one, so the
    /// result is empty when nothing matches.
    /// </summary>
    static T[] All<T>() where T : Component => Engine.objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    /// <summary>
    /// Single throws unless exactly one player exists.
    /// </summary>
    static Character2DController Player => All<Character2DController>().Single();

    // Wave 1's swordsman, stood the given distance in front of the player, who faces right.
    static Enemy Foe(float distance)
    {
        // The 2 s wait covers the time before wave 1 spawns. Single then fails if more than one
        // enemy is present.
        Host.Run("wait 2");
        Enemy enemy = All<Enemy>().Single();
        enemy.transform.position = Player.transform.position + new Vector3(distance, 0, 0);
        return enemy;
    }

    [Fact]
    public void Menus()
    {
        Begin("TitleScene");
        // Each entry pairs a button with the scene expected after clicking it. "Credits Credits",
        // for example, clicks Credits and expects the Credits scene.
        string[] steps = { "Credits Credits", "Back TitleScene", "Credits Credits", "Menu TitleScene", "Begin StoryScene", "Play MVP" };
        foreach (string[] step in steps.Select(s => s.Split(' ')))
        {
            string status = Host.Run("click " + step[0]);
            Assert.Equal(step[1], Engine.scene);
            // Every click except Back is expected to report the click sound.
            Assert.Equal(step[0] != "Back", status.Contains("sounds: click"));
        }
        Begin("TitleScene");
        Host.Run("click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MusicOutlivesSceneLoadsAndStaysOne()
    {
        Begin("TitleScene");
        GameObject music = GameObject.FindGameObjectsWithTag("GameMusic").Single();
        Host.Run("click Credits");
        Host.Run("click Menu");
        Assert.Same(music, GameObject.FindGameObjectsWithTag("GameMusic").Single());
    }

    [Fact]
    public void MoveTurnsAndStaysInView()
    {
        Begin("MVP");
        Host.Run("hold right 0.5");
        // The last argument is a precision, so both values are rounded to one decimal place before
        // they are compared.
        Assert.Equal(-2f, Player.transform.position.x, 1);
        Host.Run("press Left");
        Assert.Equal(180f, Player.transform.eulerAngles.y);
        Assert.True(Player.attackPoint.position.x < Player.transform.position.x);
        Host.Run("hold right 5");
        // Clamped to the view's right edge before each frame's step.
        Assert.InRange(Player.transform.position.x, 8.88f, 8.89f + 4f / 60);
    }

    [Fact]
    public void JumpOnlyFromTheGroundAndNoSwordInTheAir()
    {
        Begin("MVP");
        Enemy enemy = Foe(1.1f);
        Host.Run("press Up");
        Host.Run("press Attack");
        // The enemy keeps 30 health, so the sword press made while jumping dealt nothing.
        Assert.Equal(30, enemy.currentHealth);
        Host.Run("wait 0.3");
        Assert.True(Player.transform.position.y > -2);
        // Pressing Up while airborne must not jump again, because the player is expected back on
        // the ground at -3 after 1 s.
        Host.Run("press Up");
        Host.Run("wait 1");
        Assert.Equal(-3f, Player.transform.position.y, 2);
        Host.Run("press Attack");
        // Back on the ground, the sword hits: 30 - 15 = 15.
        Assert.Equal(15, enemy.currentHealth);
    }

    [Fact]
    public void SwordHitsCombosAndIgnoresQuickPresses()
    {
        Begin("MVP");
        Enemy enemy = Foe(1.1f);
        enemy.currentHealth = 100;
        Assert.Contains("sounds: enemy hit", Host.Run("press Attack"));
        Assert.Equal(85, enemy.currentHealth);
        Host.Run("wait 0.3");
        Host.Run("press Attack");
        Host.Run("wait 0.7");
        // The press 0.3 s after the first hit was dropped, since health is still 85.
        Assert.Equal(85, enemy.currentHealth);
        Host.Run("press Attack");
        Host.Run("wait 0.55");
        Host.Run("press Attack");
        // These two presses land two more hits of 15 between them: 70 now and 55 after 0.6 s.
        Assert.Equal(70, enemy.currentHealth);
        Host.Run("wait 0.6");
        Assert.Equal(55, enemy.currentHealth);
    }

    [Fact]
    public void DashRushesThroughWithTheColliderOff()
    {
        Begin("MVP");
        Host.Run("press E");
        Assert.Contains("sounds: dash", Host.Run("press Right"));
        Host.Run("wait 0.1");
        Assert.False(Player.GetComponent<Collider2D>().enabled);
        Host.Run("wait 0.2");
        Assert.True(Player.GetComponent<Collider2D>().enabled);
        // Precision 0 rounds both values to whole numbers, so the dash only has to end near x 0.
        Assert.Equal(0f, Player.transform.position.x, 0);
    }

    [Fact]
    public void ParryTurnsTheNextHitBack()
    {
        Begin("MVP");
        Enemy enemy = Foe(1.1f);
        Host.Run("wait 0.2");
        string status = Host.Run("press E Down");
        Assert.Contains("sprite=parry", status);
        Assert.Contains("sounds: parry", status);
        Host.Run("wait 0.7");
        // The parry was raised before the foe's swing, so that hit comes back on the foe and the
        // player keeps full health.
        Assert.True(enemy.currentHealth <= 0);
        Assert.Equal(100, Character2DController.currentHealth);

        // A parry that meets no hit within maxParryTime runs out.
        Begin("MVP");
        Host.Run("press E Down");
        enemy = Foe(1.1f);
        Host.Run("wait 0.7");
        // The parry starts before Foe's 2 s wait, so it has run out when the foe swings. The foe
        // stays at 30 and the player drops by 15, from 100 to 85.
        Assert.Equal((30, 85), (enemy.currentHealth, Character2DController.currentHealth));
    }

    [Fact]
    public void ClubHitIsNeverParried()
    {
        Begin("MVP");
        var spawner = All<EnemySpawner>().Single();
        // Puts the clubman right beside the player (same y of -3) so that its swing reaches him.
        Object.Instantiate(spawner.clubman, new Vector3(-2.9f, -3, 0), Quaternion.identity);
        Host.Run("press E Down");
        Host.Run("wait 0.7");
        // The player loses 25, from 100 to 75, even though the parry was held.
        Assert.Equal(75, Character2DController.currentHealth);
    }

    [Fact]
    public void KnockbackPushesWithoutDamage()
    {
        Begin("MVP");
        Enemy enemy = Foe(1.1f);
        Assert.Contains("sounds: dash", Host.Run("press E Up"));
        // The dash sound is reported once and not again in the next 0.1 s.
        Assert.DoesNotContain("dash", Host.Run("wait 0.1"));
        // The foe began 1.1 units away and must now be more than 1.3 away, while its health stays
        // at 30.
        Assert.True(enemy.transform.position.x - Player.transform.position.x > 1.3f);
        Assert.Equal(30, enemy.currentHealth);
    }

    [Fact]
    public void HurtSoakedByShieldThenDeathOpensTheShop()
    {
        Begin("MVP");
        Foe(1.1f);
        Character2DController.shield = 1;
        // A shield of 1 takes the first hit: the shield drops to 0 and health stays at 100.
        Host.Run("wait 0.7");
        Assert.Equal(0, Character2DController.shield);
        Assert.Equal(100, Character2DController.currentHealth);
        string status = Host.Run("wait 0.6");
        Assert.Contains("HealthText \"85 / 100\" | HealthBar 85/100", status);
        Character2DController.currentHealth = 10;
        // Steps about one frame at a time so that the 3.3 s wait below starts right at the moment
        // of death.
        while (Character2DController.currentHealth > 0)
            Host.Run("wait 0.0167");
        status = Host.Run("wait 3.3");
        Assert.Contains("sprite=dead", status);
        Assert.Contains("HealthText \"0 / 100\" | HealthBar 0/100", status);
        Host.Run("wait 0.3");
        // The shop opens between 3.3 and 3.6 s after death.
        Assert.Equal("Shop", Engine.scene);
    }

    [Fact]
    public void EnemyTurnsWalksAndAttacks()
    {
        Begin("MVP");
        Host.Run("wait 2");
        Enemy enemy = All<Enemy>().Single();
        Assert.Equal(180f, enemy.transform.eulerAngles.y);
        string status = Host.Run("wait 6");
        // After walking up to the player, the enemy stops 1 to 1.2 units to his right.
        Assert.InRange(enemy.transform.position.x - Player.transform.position.x, 1f, 1.2f);
        Assert.Contains("enemy attack", status);
        Assert.True(Character2DController.currentHealth < 100);
    }

    [Fact]
    public void EnemyDiesWhereItFell()
    {
        Begin("MVP");
        Enemy enemy = Foe(1.1f);
        enemy.currentHealth = 10;
        // With 10 health left, one 15-point sword hit kills the foe.
        Assert.Contains("sounds: enemy death", Host.Run("press Attack"));
        Assert.Equal(1, ShopManagerScript.coins);
        Assert.Equal(1, EnemySpawner.defeatedEnemies);
        float x = enemy.transform.position.x;
        Host.Run("wait 3");
        Assert.Equal("Enemy_sword_dead", enemy.spriteRenderer.sprite.name);
        Assert.False(enemy.GetComponent<Collider2D>().enabled);
        Assert.Equal(x, enemy.transform.position.x);
        // The body keeps its place, its dead sprite and its disabled collider, and the coin count
        // stays at 1, so the kill paid out only once.
        Assert.Equal(1, ShopManagerScript.coins);
    }

    [Fact]
    public void TakeDamageByEnemyTypeAndHit()
    {
        Begin("MVP");
        Character2DController.maxHealth = 140;
        var spawner = All<EnemySpawner>().Single();
        // Each row gives an enemy prefab, a hit kind and the health expected after one
        // TakeDamage(15) of that kind. A swordsman ends at 0 after a parry but keeps 30 after a
        // knockback, and a king keeps 140 after a parry but drops to 125 after a sword hit.
        var cases = new (GameObject prefab, string hit, int health)[] {
            (spawner.swordsman, "parry", 0), (spawner.swordsman, "knockback", 30), (spawner.clubman, "parry", 45),
            (spawner.speedster, "parry", 5), (spawner.king, "parry", 140), (spawner.king, "sword", 125) };
        foreach (var (prefab, hit, health) in cases)
        {
            Enemy enemy = Object.Instantiate(prefab, new Vector3(8, -3, 0), Quaternion.identity).GetComponent<Enemy>();
            // Lets one frame pass after spawning, before the hit.
            Host.Run("wait 0.02");
            enemy.TakeDamage(15, hit);
            Assert.Equal(health, enemy.currentHealth);
        }
    }

    // Defeats every living enemy and waits for the next wave.
    static void ClearWave()
    {
        // Only living enemies are hit, so bodies that are already dying are skipped.
        foreach (Enemy enemy in All<Enemy>().Where(e => e.currentHealth > 0))
            enemy.TakeDamage(1000, "sword");
        // 2.1 s is just over the 2 s that Foe waits for wave 1 to spawn.
        Host.Run("wait 2.1");
    }

    [Fact]
    public void WavesThenTheKingThenTheTitle()
    {
        Begin("MVP");
        // Each hit the player takes uses up one point of shield, so 1000 keeps him alive through
        // every wave.
        Character2DController.shield = 1000;
        Host.Run("wait 2");
        Assert.Equal(1, EnemySpawner.spawnedEnemies);
        for (int wave = 2; wave <= 9; wave++)
        {
            ClearWave();
            Assert.Equal(wave, EnemySpawner.wave);
        }
        // After wave 9 has been cleared, exactly one enemy must be the king's clone.
        Assert.Single(All<Enemy>(), e => e.gameObject.name == "Enemy_king(Clone)");
        ClearWave();
        Assert.True(EnemySpawner.endgame);
        Host.Run("wait 3.8");
        // The title comes back between 3.8 and 4.0 s after the king falls.
        Assert.Equal("MVP", Engine.scene);
        Host.Run("wait 0.2");
        Assert.Equal("TitleScene", Engine.scene);
        // Played again, the fight starts over.
        Host.Run("click Begin");
        Host.Run("click Play");
        Assert.Equal((false, 1, 0), (EnemySpawner.endgame, EnemySpawner.wave, EnemySpawner.defeatedEnemies));
    }

    [Fact]
    public void FightAfterDeathStartsOverAndAdvances()
    {
        Begin("MVP");
        Host.Run("wait 2");
        // After a 4 s wait the shop is open, since it opens about 3.6 s after death, and Play
        // there starts a new fight.
        Player.Damage(1000, false);
        Host.Run("wait 4");
        Host.Run("click Play");
        Assert.Equal((1, 0, 0), (EnemySpawner.wave, EnemySpawner.spawnedEnemies, EnemySpawner.defeatedEnemies));
        // Waits for the first enemy of the new fight; clearing twice must then advance the wave to
        // 2 and then 3.
        Host.Run("wait 2.1");
        ClearWave();
        Assert.Equal(2, EnemySpawner.wave);
        ClearWave();
        Assert.Equal(3, EnemySpawner.wave);
    }

    [Fact]
    public void ShopSellsUpgradesForCoins()
    {
        Begin("Shop");
        ShopManagerScript.coins = 3;
        string status = Host.Run("click Health");
        Assert.Contains("HealthPrice \"$1\" | HealthQuantity \"1\" | DamagePrice \"$2\"", status);
        // Health costs $1: coins go from 3 to 2 and max health from 100 to 120.
        Assert.Equal((2, 120), (ShopManagerScript.coins, Character2DController.maxHealth));
        status = Host.Run("click Shield");
        Assert.Contains("ShieldPrice \"$3\" | ShieldQuantity \"0\"", status);
        // With 2 coins the $3 shield cannot be bought, so coins and shield stay the same.
        Assert.Equal((2, 0), (ShopManagerScript.coins, Character2DController.shield));
        Host.Run("click Damage");
        Assert.Equal((0, 20), (ShopManagerScript.coins, Character2DController.attackDamage));
        // The fight starts at the raised maximum, 120 / 120.
        Assert.Contains("HealthText \"120 / 120\" | HealthBar 120/120", Host.Run("click Play"));
    }

    [Fact]
    public void CoinIsPickedUp()
    {
        Begin("MVP");
        // Walking right for 0.6 s reaches the coin, which logs a hit and leaves no object named
        // Coin.
        Assert.Contains("log: hit", Host.Run("hold right 0.6"));
        Assert.DoesNotContain(Engine.objects, o => o.name == "Coin");
    }
}
