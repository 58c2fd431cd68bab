using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: the setups of the three scenes that the scripts load by name, with the
/// Inspector values the scripts read. Art and sound are blank placeholders named after what they
/// stand for.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each weapon's route: ordinary stations, the dummy of its kind, then the delivery station.
    /// </summary>
    static readonly Dictionary<Weapon.weaponList, Weapon.toolsList[]> routes = new Dictionary<Weapon.weaponList, Weapon.toolsList[]>
    {
        { Weapon.weaponList.SwordBroken, new[] { Weapon.toolsList.Forge, Weapon.toolsList.Anvil, Weapon.toolsList.GrindingStone, Weapon.toolsList.DummySword, Weapon.toolsList.ConveyorBelt } },
        { Weapon.weaponList.SwordRusty, new[] { Weapon.toolsList.GrindingStone, Weapon.toolsList.PolishingLeather, Weapon.toolsList.DummySword, Weapon.toolsList.ConveyorBelt } },
        { Weapon.weaponList.BlunderbussBrokenBarrel, new[] { Weapon.toolsList.Forge, Weapon.toolsList.Workbench, Weapon.toolsList.DummyBlunderbuss, Weapon.toolsList.ConveyorBelt } },
        { Weapon.weaponList.BlunderbussBrokenHandle, new[] { Weapon.toolsList.Workbench, Weapon.toolsList.OilBarrel, Weapon.toolsList.DummyBlunderbuss, Weapon.toolsList.ConveyorBelt } },
        { Weapon.weaponList.MagicOrbBroken, new[] { Weapon.toolsList.Disassembler, Weapon.toolsList.MagicChalice, Weapon.toolsList.DummyMagicOrb, Weapon.toolsList.ConveyorBelt } },
        { Weapon.weaponList.MagicOrbLow, new[] { Weapon.toolsList.CrystalMine, Weapon.toolsList.MagicChalice, Weapon.toolsList.DummyMagicOrb, Weapon.toolsList.ConveyorBelt } },
        { Weapon.weaponList.MagicStaffBrokenHandle, new[] { Weapon.toolsList.Workbench, Weapon.toolsList.PolishingLeather, Weapon.toolsList.DummyMagicStaff, Weapon.toolsList.ConveyorBelt } },
        { Weapon.weaponList.MagicStaffBrokenCrystal, new[] { Weapon.toolsList.CrystalMine, Weapon.toolsList.MagicChalice, Weapon.toolsList.DummyMagicStaff, Weapon.toolsList.ConveyorBelt } },
        { Weapon.weaponList.GatlingBroken, new[] { Weapon.toolsList.Disassembler, Weapon.toolsList.OilBarrel, Weapon.toolsList.Anvil, Weapon.toolsList.DummyGatling, Weapon.toolsList.ConveyorBelt } },
    };

    /// <summary>
    /// Also serves as the position for every UI and manager object, whose place is never read.
    /// </summary>
    static readonly Vector3 origin = new Vector3(0, 0, 0);

    /// <summary>
    /// Registers the three scenes and starts the game in StartingScene, as the engine does.
    /// </summary>
    public static void Start()
    {
        Host.RegisterScene("StartingScene", StartingScene);
        Host.RegisterScene("Level", Level);
        Host.RegisterScene("GameOver", GameOverScene);
        SceneManager.LoadScene("StartingScene");
        // The first frame loads the scene, the second starts its scripts.
        Host.Frame();
        Host.Frame();
    }

    /// <summary>
    /// Station i of Tools.toolsList stands at (4 * (i % 5), 4 + 4 * (i / 5)) on the x-z floor.
    /// </summary>
    public static Vector3 StationPosition(Tools.toolsList tool)
    {
        int i = (int)tool;
        // Five stations per row, rows 4 apart starting at z = 4. For example i = 7 gives (8, 0,
        // 8). No station sits on the z = 0 line, where the players spawn.
        return new Vector3(4 * (i % 5), 0, 4 + 4 * (i / 5));
    }

    static void StartingScene()
    {
        Manager manager = Make("Manager", origin).AddComponent<Manager>();
        manager.gameObject.AddComponent<AudioSource>();
        manager.mainTheme = new AudioClip("MainTheme");
        manager.gameOverClip = new AudioClip("GameOverTheme");
        // The maximum health. The level clamps to it, and the health bar fill is measured against
        // it.
        manager.health = 100;
        // In seconds. The tests wait this long plus 0.2 before expecting a respawn.
        manager.respawnTime = 3;

        // Leaves out the last two steps of each route, the dummy and the delivery. This yields one
        // shared effect per ordinary station, named like the station so its clones can be counted
        // by name.
        GameObject[] effects = routes.Values.SelectMany(route => route.Take(route.Length - 2)).Distinct().Select(tool => Effect(tool.ToString())).ToArray();
        GameObject delivery = Effect("DeliveryVFX");
        // Layer 9 is the layer the tests expect a free player to be on. While locked in a dummy
        // the layer reads 15.
        manager.characterOneSpawnable = Character("PlayerOne", "Player", 9, 0, "Grab", effects, delivery);
        // Player two differs in tag, layer, id and grab-trigger tag. The body and effects are
        // shared.
        manager.characterTwoSpawnable = Character("PlayerTwo", "PlayerTwo", 13, 1, "GrabTwo", effects, delivery);

        StartCanvas menu = Make("StartCanvas", origin).AddComponent<StartCanvas>();
        menu.mainMenu = Label("MainMenu", "S: choose a mode   C: credits   E: quit", menu.gameObject).gameObject;
        menu.selectType = Label("SelectType", "L: one player   R: two players", menu.gameObject).gameObject;
        menu.creditScene = Label("CreditScene", "Credits: the workshop crew   Escape: back", menu.gameObject).gameObject;
        Make("StartingScene", origin).AddComponent<StartingScene>();
    }

    static void Level()
    {
        Tools.toolsList[] tools = (Tools.toolsList[])Enum.GetValues(typeof(Tools.toolsList));
        var blank = new Sprite("Blank");
        // The tests look this object up by this exact name.
        MainCanvas canvas = Make("CanvasCAZZO", origin).AddComponent<MainCanvas>();
        canvas.characterOneImage = Picture("PlayerOneTool", blank, canvas.gameObject);
        canvas.characterTwoImage = Picture("PlayerTwoTool", blank, canvas.gameObject);
        canvas.blank = Picture("Blank", blank, canvas.gameObject);
        // Kept hidden. Only its sprite is used, as the HUD icon for holding nothing.
        canvas.blank.gameObject.SetActive(false);
        // One sprite per tool, named after it. The tests compare these names with the weapon's
        // next tool, so the names in Tools.toolsList and Weapon.toolsList must match.
        canvas.images = tools.Select(tool => new Sprite(tool.ToString())).ToArray();

        SceneManagere level = Make("SceneManagere", origin).AddComponent<SceneManagere>();
        level.healthBar = Picture("HealthBar", new Sprite("HealthBar"), level.gameObject);
        level.score = Label("Score", "0", level.gameObject);
        level.spawnPointOne = SpawnPoint("SpawnPointOne", origin);
        level.spawnPointTwo = SpawnPoint("SpawnPointTwo", new Vector3(2, 0, 0));
        // All spawns share x = -6. The test tolerance of 0.31 covers the 0.3 random offset.
        level.spawns = new[] { new Vector3(-6, 0, 0), new Vector3(-6, 0, 4), new Vector3(-6, 0, -4) }.Select(position => Make("WeaponSpawn", position).transform).ToArray();
        level.weapons = routes.Select(route => WeaponPrefab(route.Key, route.Value)).ToArray();
        level.timeIntervial = new[] { new Vector2(60, 10), new Vector2(100000, 6) };
        // With interval 1 and amount 1, health falls by 1 each second, as the level clock test
        // checks.
        level.interval = 1;
        level.amount = 1;
        level.randomRange = 0.3f;

        // Four keys, so a wrong key always exists. Each prompt sprite is named after its key,
        // which is how the tests read the requested key.
        string[] keys = { "F", "C", "U", "K" };
        Sprite[] prompts = keys.Select(key => new Sprite(key)).ToArray();
        var empty = new Sprite("Empty");
        GameObject bullet = Effect("Bullet");
        foreach (Tools.toolsList kind in tools)
        {
            GameObject station = Make(kind.ToString(), StationPosition(kind));
            station.tag = "Tool";
            Box(station, new Vector3(2, 2, 2), true);
            Tools tool = station.AddComponent<Tools>();
            tool.toolList = kind;
            // Three correct presses finish one step. A wrong key leaves this at 3.
            tool.timeToPress = 3;
            // The weapon rests half a unit above the station and the prompt one unit above, both
            // as children.
            tool.weaponPosition = Make("WeaponPosition", station.transform.position + new Vector3(0, 0.5f, 0), station).transform;
            tool.imagePosition = Make("Prompt", station.transform.position + new Vector3(0, 1, 0), station);
            tool.imagePosition.AddComponent<SpriteRenderer>().sprite = empty;
            tool.keyboardKeys = keys;
            tool.images = prompts;
            tool.voiceInTheVoid = empty;
            tool.bulletType = bullet;
        }

        GameObject lava = Make("Lava", new Vector3(-6, 0, 8));
        lava.tag = "Lava";
        Box(lava, new Vector3(4, 2, 2), true);
    }

    static void GameOverScene()
    {
        GameOver screen = Make("GameOver", origin).AddComponent<GameOver>();
        screen.One = Label("One", "Game over (one player)   R: start menu", screen.gameObject).gameObject;
        screen.Two = Label("Two", "Game over (two players)   R: start menu", screen.gameObject).gameObject;
        screen.score = Label("Score", "", screen.gameObject);
    }

    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = position;
        if (parent != null)
        {
            gameObject.transform.parent = parent.transform;
        }
        return gameObject;
    }

    static void Box(GameObject gameObject, Vector3 size, bool isTrigger)
    {
        Collider collider = gameObject.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
    }

    static Text Label(string name, string text, GameObject parent)
    {
        Text label = Make(name, origin, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Sprite sprite, GameObject parent)
    {
        Image image = Make(name, origin, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static GameObject SpawnPoint(string name, Vector3 position)
    {
        GameObject point = Make(name, position);
        // The spawn point refers to its own object.
        point.AddComponent<SpawnPlayer>().spawnPoint = point;
        return point;
    }

    /// <summary>
    /// A prefab that only shows a sprite of its own name.
    /// </summary>
    static GameObject Effect(string name)
    {
        GameObject effect = Make(name, origin);
        effect.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        // Instances made from a prefab are named with a "(Clone)" suffix, which the tests count.
        Host.MakePrefab(effect);
        return effect;
    }

    static GameObject WeaponPrefab(Weapon.weaponList kind, Weapon.toolsList[] route)
    {
        GameObject root = Make(kind.ToString(), origin);
        // A solid, non-trigger box. Grabbing disables it and makes the Rigidbody kinematic;
        // dropping restores both.
        Box(root, new Vector3(0.5f, 0.5f, 0.5f), false);
        root.AddComponent<Rigidbody>();
        Weapon weapon = root.AddComponent<Weapon>();
        weapon.weaponType = kind;
        weapon.tollsToUse = route;
        // Ten points per route step. For example SwordBroken with 5 steps is worth 50.
        weapon.points = 10 * route.Length;
        weapon.healthGain = 15;
        weapon.healthLoost = 10;
        // Shown on the child sprite once the third-from-last step is done.
        weapon.repairedWepaon = new Sprite(kind + "Repaired");
        weapon.weaponToRepairTheSprite = Make("Sprite", origin, root);
        weapon.weaponToRepairTheSprite.AddComponent<SpriteRenderer>().sprite = new Sprite(kind.ToString());
        Host.MakePrefab(root);
        return root;
    }

    /// <summary>
    /// A character prefab: body collider, hands and a grab trigger one unit in front (+z).
    /// </summary>
    static CharacterController Character(string name, string tag, int layer, int playerId, string grabTag, GameObject[] effects, GameObject delivery)
    {
        GameObject body = Make(name, origin);
        body.tag = tag;
        body.layer = layer;
        Box(body, new Vector3(1, 1, 1), false);
        body.AddComponent<Animator>();
        CharacterController character = body.AddComponent<CharacterController>();
        character.speed = 5;
        character.playerId = playerId;
        character.interactionVFXs = effects;
        character.deliveryVFX = delivery;
        // The body is still at the origin here, so these world positions equal local offsets of
        // one unit forward.
        character.hands = Make("Hands", new Vector3(0, 0, 1), body).transform;
        GameObject grab = Make("Grab", new Vector3(0, 0, 1), body);
        grab.tag = grabTag;
        Box(grab, new Vector3(2, 2, 2), true);
        Host.MakePrefab(body);
        return character;
    }
}
