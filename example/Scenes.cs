/*
 * Builds one named scene in code for Engine. Build makes the scene's objects and fills buttons
 * with what each clickable name does. Every scene but MVP gets a SceneController with a click
 * sound. MVP gets the fight instead: camera, ground, coin, player and health bar, and an
 * EnemySpawner whose four enemy prefabs are made and then taken back out of the scene. Private
 * Inspector fields are filled by name through Set, by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// The game's scenes, built in code as their scene assets would hold them, with Inspector-like
/// values of the start's own. Art and sounds are blank placeholders with names.
/// </summary>
public static class Scenes
{
    // The current scene's buttons by name, with what their click calls.
    public static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
    /// <summary>
    /// Masks are built as 1 &lt;&lt; layer: 256 selects the player's layer and 512 the enemies'.
    /// </summary>
    const int playerLayer = 8, enemyLayer = 9;

    public static void Build(string scene)
    {
        // Cleared first so a click can only name buttons of the scene just built.
        buttons.Clear();
        if (scene == "TitleScene")
        {
            // Only the title scene builds a GameMusic object, with a DontDestroy script on it.
            var music = new GameObject("GameMusic") { tag = "GameMusic" };
            music.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
            music.AddComponent<DontDestroy>();
        }
        // The fight has no SceneController, so menu is null there and only the other branches use
        // it; a name matched by no branch gets a menu and no buttons.
        SceneController menu = scene == "MVP" ? null : Menu();
        if (scene == "TitleScene")
        {
            buttons["Begin"] = menu.Begin;
            buttons["Credits"] = menu.Credits;
            buttons["Quit"] = menu.Quit;
        }
        else if (scene == "StoryScene")
            buttons["Play"] = menu.Play;
        else if (scene == "Credits")
        {
            // Back calls LoadScene on a Play script of its own object rather than on the
            // SceneController.
            buttons["Back"] = new GameObject("Back").AddComponent<Play>().LoadScene;
            buttons["Menu"] = menu.Menu;
        }
        else if (scene == "MVP")
            Fight();
        else if (scene == "Shop")
            Shop(menu);
    }

    static SceneController Menu()
    {
        var menu = new GameObject("SceneController").AddComponent<SceneController>();
        // Set goes by field name through reflection; GetField returns null for a name the class
        // lacks, so a misspelt field fails with a NullReferenceException.
        Set(menu, "soundPlayer", menu.gameObject.AddComponent<AudioSource>());
        Set(menu, "buttonSound", new AudioClip { name = "click" });
        return menu;
    }

    // What the Inspector fills in, [SerializeField] private fields too.
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// The object is moved to (x, y) as well, so an object given two boxes keeps both centred on
    /// that point.
    /// </summary>
    static BoxCollider2D Box(GameObject gameObject, float width, float height, float x, float y)
    {
        gameObject.transform.position = new Vector3(x, y, 0);
        var box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static Transform Child(GameObject parent, string name, float x)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, 0, 0);
        return child.transform;
    }

    static void Fight()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // The ground's top is at -4 + 0.5 = -3.5, where the bottom of the 1×1 player box at y -3
        // rests.
        Box(new GameObject("Ground"), 40, 1, 0, -4);
        var coin = new GameObject("Coin");
        Box(coin, 0.5f, 0.5f, -2, -3);
        coin.AddComponent<Coin>();

        var healthBar = new GameObject("HealthBar").AddComponent<HealthBarScript>();
        healthBar.slider = healthBar.gameObject.AddComponent<Slider>();
        healthBar.healthDisplay = new GameObject("HealthText").AddComponent<Text>();

        var player = new GameObject("Player") { tag = "Player", layer = playerLayer };
        Box(player, 1, 1, -4, -3);
        player.AddComponent<Rigidbody2D>();
        var controller = player.AddComponent<Character2DController>();
        controller.animator = player.AddComponent<Animator>();
        controller.spriteRenderer = player.AddComponent<SpriteRenderer>();
        controller.spriteRenderer.sprite = new Sprite { name = "player" };
        controller.parrySprite = new Sprite { name = "parry" };
        controller.deadSprite = new Sprite { name = "dead" };
        controller.healthBar = healthBar;
        Set(controller, "soundPlayer", player.AddComponent<AudioSource>());
        Set(controller, "parrySound", new AudioClip { name = "parry" });
        Set(controller, "dashSound", new AudioClip { name = "dash" });
        // attackPoint sits 0.8 to the player's right in local space, turned with the player's
        // rotation.
        controller.attackPoint = Child(player, "attackPoint", 0.8f);
        controller.enemyLayers = 1 << enemyLayer;
        controller.dashForce = 20;
        controller.maxDashTime = 0.2f;
        controller.maxParryTime = 0.6f;

        var spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
        spawner.interval = 2;
        spawner.leftLimit = 2;
        spawner.rightLimit = 8;
        spawner.swordsman = Enemy("Enemy_sword", 30, 15, 2);
        spawner.clubman = Enemy("Enemy_club", 45, 25, 1.5f);
        spawner.speedster = Enemy("Enemy_speedster", 20, 10, 4);
        spawner.king = Enemy("Enemy_king", 100, 30, 2);
        // Swordsmen, club men and speedsters in waves 1 to 8.
        int[,] waves = { {1, 0, 0}, {0, 1, 0}, {0, 0, 1}, {1, 1, 0}, {2, 0, 0}, {0, 1, 1}, {0, 0, 2}, {1, 1, 1} };
        // Fields swordsmanLimitWave1 to speedsterLimitWave8 are filled by name from the table:
        // wave 4, row {1, 1, 0}, gives one swordsman, one club man and no speedster.
        for (int wave = 1; wave <= 8; wave++)
        {
            Set(spawner, "swordsmanLimitWave" + wave, waves[wave - 1, 0]);
            Set(spawner, "clubmanLimitWave" + wave, waves[wave - 1, 1]);
            Set(spawner, "speedsterLimitWave" + wave, waves[wave - 1, 2]);
        }
        spawner.kingCounter = 1;
    }

    // A prefab: an asset, so its objects are taken out of the scene.
    static GameObject Enemy(string name, int health, int damage, float speed)
    {
        var enemy = new GameObject(name) { layer = enemyLayer };
        Box(enemy, 1, 1, 0, 0);
        // The 1×1 box is added first, so GetComponent<Collider2D> returns it as the body; this
        // 24×2 trigger reaches 12 either side, as far as rayCastLength.
        Box(enemy, 24, 2, 0, 0).isTrigger = true;
        enemy.AddComponent<Rigidbody2D>();
        var script = enemy.AddComponent<Enemy>();
        script.maxHealth = health;
        script.attackDamage = damage;
        script.moveSpeed = speed;
        script.animator = enemy.AddComponent<Animator>();
        script.spriteRenderer = enemy.AddComponent<SpriteRenderer>();
        script.spriteRenderer.sprite = new Sprite { name = name };
        script.deadSprite = new Sprite { name = name + "_dead" };
        Set(script, "soundPlayer", enemy.AddComponent<AudioSource>());
        Set(script, "attackSound", new AudioClip { name = "enemy attack" });
        Set(script, "hitSound", new AudioClip { name = "enemy hit" });
        Set(script, "deathSound", new AudioClip { name = "enemy death" });
        script.rayCast = Child(enemy, "rayCast", 0);
        script.attackPoint = Child(enemy, "attackPoint", 0.8f);
        script.raycastMask = 1 << playerLayer;
        script.playerLayer = 1 << playerLayer;
        script.rayCastLength = 12;
        script.attackDistance = 1.2f;
        script.timer = 1;
        // Only the root and its direct children are removed, which covers the two made by Child;
        // clones made later by Object.Instantiate are back in the scene, since every new
        // GameObject joins Engine.objects.
        Engine.objects.RemoveAll(o => o == enemy || o.transform.parent == enemy.transform);
        return enemy;
    }

    static void Shop(SceneController menu)
    {
        var shop = new GameObject("ShopManager").AddComponent<ShopManagerScript>();
        string[] items = { "Health", "Damage", "Speed", "Shield" };
        for (int id = 1; id <= 4; id++)
        {
            // IDs 1 to 4 are the columns of ShopManagerScript.shopItems: health, damage, speed and
            // shield.
            var button = new GameObject(items[id - 1]).AddComponent<ButtonInfo>();
            button.ItemID = id;
            button.ShopManager = shop.gameObject;
            button.priceTxt = new GameObject(items[id - 1] + "Price").AddComponent<Text>();
            button.quantityTxt = new GameObject(items[id - 1] + "Quantity").AddComponent<Text>();
            button.quantityTxt.text = "0";
            // button is declared inside the loop, so each lambda buys with its own button.
            buttons[items[id - 1]] = () => shop.Buy(button);
        }
        buttons["Play"] = menu.Play;
        buttons["Menu"] = menu.Menu;
    }
}
