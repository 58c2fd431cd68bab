using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in the example's scenes and plays it as a player would, by keys and frames.
/// Moving to a place is done by setting the character's position; the movement test walks.
/// </summary>
static class Play
{
    public static void Start()
    {
        Host.Reset();
        Manager.instance = null;
        Scenes.Start();
    }

    /// <summary>
    /// A game of one or two players, with the characters registered.
    /// </summary>
    public static Manager Level(int players)
    {
        Start();
        Keys(KeyCode.S);
        Keys(players == 1 ? KeyCode.L : KeyCode.R);
        Host.Wait(0.2);
        return Manager.instance;
    }

    /// <summary>
    /// A game of one or two players in which the given player holds the first weapon.
    /// </summary>
    public static CharacterController Holding(int players, int playerId, out Weapon weapon)
    {
        Manager manager = Level(players);
        CharacterController character = playerId == 0 ? manager.characterOne : manager.characterTwo;
        weapon = LooseWeapon();
        Grab(character, weapon);
        return character;
    }

    public static void Keys(params KeyCode[] keys)
    {
        Host.Press(keys);
        Host.Frame();
    }

    public static T[] All<T>()
    {
        return Host.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    public static int Count(string name)
    {
        return Host.Objects.Count(o => o.name == name);
    }

    public static Weapon LooseWeapon()
    {
        return All<Weapon>().First(weapon => weapon.transform.parent == null);
    }

    public static Tools Station(string name)
    {
        return GameObject.Find(name).GetComponent<Tools>();
    }

    public static Tools NextStation(Weapon weapon)
    {
        return Station(weapon.tollsToUse[weapon.arrayPosition].ToString());
    }

    public static void Go(CharacterController character, Vector3 position)
    {
        character.transform.position = position;
        Host.Frame();
    }

    public static KeyCode GrabKey(CharacterController character)
    {
        return character.playerId == 0 ? KeyCode.E : KeyCode.Joystick2Button5;
    }

    public static KeyCode GiveKey(CharacterController character)
    {
        return character.playerId == 0 ? KeyCode.Q : KeyCode.Joystick2Button4;
    }

    /// <summary>
    /// The key that works a station prompting F, C, U or K.
    /// </summary>
    public static KeyCode WorkKey(CharacterController character, string keybind)
    {
        int index = "FCUK".IndexOf(keybind);
        return character.playerId == 0 ? new[] { KeyCode.F, KeyCode.C, KeyCode.U, KeyCode.K }[index] : KeyCode.Joystick2Button0 + index;
    }

    /// <summary>
    /// Stands so that the grab trigger, one unit in front, covers the weapon, and grabs it.
    /// </summary>
    public static void Grab(CharacterController character, Weapon weapon)
    {
        Go(character, weapon.transform.position + new Vector3(0, 0, -1));
        Keys(GrabKey(character));
    }

    /// <summary>
    /// Hands the carried weapon to the station of its next tool.
    /// </summary>
    public static Tools Give(CharacterController character)
    {
        Tools station = NextStation(character.gWeapon);
        Go(character, station.transform.position);
        Keys(GiveKey(character));
        return station;
    }

    /// <summary>
    /// Hands the carried weapon to the station of its next tool and works it to the end.
    /// </summary>
    public static Tools Work(CharacterController character)
    {
        Tools station = Give(character);
        while (station.isInSickMode)
        {
            Keys(WorkKey(character, station.keybind));
        }
        return station;
    }

    /// <summary>
    /// Works the carried weapon through its stations and takes it back, until the step given.
    /// </summary>
    public static void WorkUntil(CharacterController character, int step)
    {
        while (character.gWeapon.arrayPosition < step)
        {
            Work(character);
            if (character.weapon == null)
            {
                Keys(GiveKey(character));
            }
        }
    }
}
