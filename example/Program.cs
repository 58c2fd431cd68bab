using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the engine would: loads StartingScene, then runs frames from the lines typed
/// on standard input and prints what the screen shows after each one.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        Print();
        string line;
        // Stops at end of input as well as on quit, so a piped script ends the run without an
        // explicit quit key.
        while (!Host.hasQuit && (line = Console.ReadLine()) != null)
        {
            // Echoing only when input is piped makes a transcript show each command next to the
            // screen it produced.
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Invariant culture makes "0.5" parse the same on every machine locale.
            if (words.Length == 3 && words[0] == "axis" && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                Host.SetAxis(words[1], value);
            }
            else if (words.Length == 2 && words[0] == "wait" && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
            {
                Host.Wait(seconds);
            }
            else
            {
                // Keys match case-insensitively. One unreadable word rejects the whole line:
                // nothing is pressed, no frame runs and nothing is printed.
                string unknown = words.FirstOrDefault(word => !Enum.TryParse(word, true, out KeyCode _));
                if (unknown != null)
                {
                    Console.WriteLine("unknown key or command: " + unknown);
                    continue;
                }
                // All keys on a line are held in the same frame. An empty line presses nothing but
                // still advances one frame.
                Host.Press(words.Select(word => Enum.Parse<KeyCode>(word, true)).ToArray());
                Host.Frame();
            }
            Print();
        }
    }

    /// <summary>
    /// The scene and music, then each active object that shows something.
    /// </summary>
    static void Print()
    {
        AudioSource music = Manager.instance.GetComponent<AudioSource>();
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + " | music " + music.clip + (music.isPlaying ? " playing" : " stopped"));
        // Only the first matching component below decides how an object is printed, so an object
        // with both Text and Image prints as text.
        foreach (GameObject gameObject in Host.Objects.Where(o => o.activeInHierarchy))
        {
            Text text = gameObject.GetComponent<Text>();
            Image image = gameObject.GetComponent<Image>();
            CharacterController character = gameObject.GetComponent<CharacterController>();
            Weapon weapon = gameObject.GetComponent<Weapon>();
            Tools tool = gameObject.GetComponent<Tools>();
            if (text != null)
            {
                Console.WriteLine("  " + gameObject.name + ": " + text.text);
            }
            else if (image != null)
            {
                Console.WriteLine("  " + gameObject.name + ": " + image.sprite + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            else if (character != null)
            {
                Animator animator = gameObject.GetComponent<Animator>();
                string[] flags = { "isMoving", "isGrabbing", "isSword", "isStaff", "isOrb", "isGatling", "isBlunder" };
                Console.WriteLine("  " + gameObject.name + " at " + Where(gameObject) + (character.weapon != null ? " holds " + character.weapon.name : "")
                    + " [" + string.Join(" ", flags.Where(animator.GetBool)) + "]");
            }
            else if (weapon != null)
            {
                // The station the weapon needs next, not the one it just left.
                Console.WriteLine("  " + gameObject.name + " at " + Where(gameObject) + " needs " + weapon.tollsToUse[weapon.arrayPosition]
                    + ", sprite " + weapon.weaponToRepairTheSprite.GetComponent<SpriteRenderer>().sprite);
            }
            else if (tool != null && (tool.isInSickMode || tool.isReadyToGive))
            {
                Console.WriteLine("  " + gameObject.name + ": " + (tool.isInSickMode ? "press " + tool.imagePosition.GetComponent<SpriteRenderer>().sprite + ", " + tool.timeToPress + " left" : "done, take it with Q"));
            }
        }
        // Root objects that carry a SpriteRenderer are counted by name. Spawned effects show up
        // here as "Bullet(Clone) x2" and similar. Weapons are left out because their sprite sits
        // on a child.
        var effects = Host.Objects.Where(o => o.transform.parent == null && o.GetComponent<SpriteRenderer>() != null).GroupBy(o => o.name);
        foreach (var effect in effects)
        {
            Console.WriteLine("  " + effect.Key + " x" + effect.Count());
        }
    }

    static string Where(GameObject gameObject)
    {
        Vector3 position = gameObject.transform.position;
        // Adding 0.0 turns a rounded -0.0 into 0.0, so a position of -0.04 prints as "0.0" rather
        // than "-0.0".
        return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", Math.Round(position.x, 1) + 0.0, Math.Round(position.z, 1) + 0.0);
    }
}
