/*
 * Runs the game from typed commands. Main has Engine build TitleScene through Scenes.Build, prints
 * the status, then passes each input line to Run until Engine.quit is set or input ends. Run turns
 * a command into Input state and a number of frames. Frames calls PlayClipEvents before each
 * Engine.Frame, so attacking enemies get their dealDamage calls as the attack clip would send
 * them. Status reads the scene's parts and then clears Engine.sounds and Engine.logs, so each
 * answer lists only what was recorded since the previous one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// The start: does the host's part for the game's scripts. It builds the scenes (Scenes), runs frames
/// of 1/60 s, plays the enemy attack clip's event, reads typed commands and prints a status after each.
/// </summary>
public static class Host
{
    // When each attacking enemy's clip next reaches its dealDamage event.
    static Dictionary<Enemy, float> swings = new Dictionary<Enemy, float>();

    public static void Main()
    {
        Begin("TitleScene");
        Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    public static void Begin(string scene)
    {
        Engine.sceneBuilder = Scenes.Build;
        // Swing times left from before are dropped; PlayClipEvents refills them only for enemies
        // it finds attacking.
        swings.Clear();
        Engine.Begin(scene);
    }

    /// <summary>Carries out one command and answers with the status.</summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        float seconds = 0;
        if (command == "click" && words.Length == 2)
        {
            if (!Scenes.buttons.TryGetValue(words[1], out Action click))
                return "no button " + words[1] + " in " + Engine.scene;
            click();
            // The load at the end of the first frame, then the new scene's first frame.
            Frames(2, null);
        }
        else if (command == "press" && words.Length > 1)
        {
            // Every key is checked before any is applied, so one unknown name leaves the input as
            // it was.
            foreach (string key in words)
                if (key != "press" && !Array.Exists(new[] { "Attack", "Up", "Down", "E", "Q", "Left", "Right" }, k => k == key))
                    return "unknown key " + key;
            // E and Q go in as keys, Left and Right as the Horizontal button with an axis of -1 or
            // 1, and the rest as named buttons, all for the one frame run below.
            foreach (string key in words)
                if (key == "E" || key == "Q")
                    Input.keysDown.Add(key == "E" ? KeyCode.E : KeyCode.Q);
                else if (key == "Left" || key == "Right")
                    Hold(key == "Left" ? -1 : 1);
                else
                    Input.buttonsDown.Add(key);
            Frames(1, null);
        }
        else if (command == "hold" && words.Length == 3 && (words[1] == "left" || words[1] == "right") && float.TryParse(words[2], out seconds))
        {
            // The button goes down on the first frame only, while the axis goes to Frames to be
            // set again on every frame; at 1/60 s a frame, hold right 0.5 runs 0.5 / (1/60) = 30
            // frames.
            Hold(words[1] == "left" ? -1 : 1);
            Frames(seconds / Time.deltaTime, words[1] == "left" ? -1 : 1);
        }
        else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds))
            Frames(seconds / Time.deltaTime, null);
        else
            return "unknown command: " + line;
        return Status();
    }

    // The Horizontal button down, with its axis, for this frame.
    static void Hold(float axis)
    {
        Input.buttonsDown.Add("Horizontal");
        Input.axes["Horizontal"] = axis;
    }

    static void Frames(float count, float? axis)
    {
        // The count is rounded to whole frames, so wait 0.02 (1.2 frames) runs one; a quit during
        // the run stops the loop.
        for (int frame = 0; frame < (int)Math.Round(count) && !Engine.quit; frame++)
        {
            if (axis != null)
                Input.axes["Horizontal"] = axis.Value;
            PlayClipEvents();
            Engine.Frame();
        }
    }

    // While an enabled enemy's animator has isAttacking on, its attack clip calls dealDamage every 0.6 s.
    static void PlayClipEvents()
    {
        var next = new Dictionary<Enemy, float>();
        foreach (Enemy enemy in All<Enemy>())
        {
            if (!enemy.enabled || !enemy.animator.GetBool("isAttacking"))
                continue;
            // An enemy first seen attacking swings 0.6 s later, and each swing moves the time on
            // by 0.6 s from the last one, not from now: turned on at t=1.00, it deals damage on
            // the first frames at or after 1.60, 2.20 and so on. An enemy that stops attacking or
            // is disabled is left out of next, so it starts over with a fresh delay.
            float at = swings.TryGetValue(enemy, out float known) ? known : Time.time + 0.6f;
            if (Time.time >= at)
            {
                enemy.SendMessage("dealDamage");
                at += 0.6f;
            }
            next[enemy] = at;
        }
        swings = next;
    }

    static List<T> All<T>() where T : Component
    {
        var parts = new List<T>();
        foreach (GameObject gameObject in Engine.objects.ToArray())
            if (gameObject.GetComponent<T>() is T part)
                parts.Add(part);
        return parts;
    }

    public static string Status()
    {
        var status = new StringBuilder($"t={Time.time:0.00} {Engine.scene}");
        // Health and shield are static on Character2DController, so they are read from the class;
        // the sprite shows animated while the animator is enabled, else the sprite's name.
        foreach (Character2DController player in All<Character2DController>())
            status.Append($" | player x={player.transform.position.x:0.00} y={player.transform.position.y:0.00}"
                + $" health={Character2DController.currentHealth}/{Character2DController.maxHealth} shield={Character2DController.shield}"
                + $" sprite={(player.animator.enabled ? "animated" : player.spriteRenderer.sprite.name)}");
        if (Engine.scene == "MVP")
            status.Append($" | wave {EnemySpawner.wave} spawned {EnemySpawner.spawnedEnemies} defeated {EnemySpawner.defeatedEnemies}");
        status.Append($" | coins {ShopManagerScript.coins} | music {GameObject.FindGameObjectsWithTag("GameMusic").Length}");
        foreach (Enemy enemy in All<Enemy>())
            status.Append($" | {enemy.gameObject.name} x={enemy.transform.position.x:0.00} health={enemy.currentHealth}");
        foreach (Text text in All<Text>())
            status.Append($" | {text.gameObject.name} \"{text.text}\"");
        foreach (Slider slider in All<Slider>())
            status.Append($" | {slider.gameObject.name} {slider.value}/{slider.maxValue}");
        if (Engine.sounds.Count > 0)
            status.Append(" | sounds: " + string.Join(", ", Engine.sounds));
        if (Engine.logs.Count > 0)
            status.Append(" | log: " + string.Join(", ", Engine.logs));
        Engine.sounds.Clear();
        Engine.logs.Clear();
        return status.ToString();
    }
}
