/*
 * Plays the real game scripts through the Play helpers: each test starts fresh with Play.Start or
 * Play.Level, presses keys frame by frame or lets game time pass with Host.Wait, then checks scene
 * objects, component fields, HUD sprites and Host.exceptions. Play.Start clears Manager.instance
 * before the scenes start, so no test reuses an earlier test's manager. The assembly attribute in
 * Play turns off parallel runs, because Host, Input and Manager.instance are static and shared by
 * every test. Several tests lean on chained helpers, for example Holding, which builds a level and
 * grabs the first loose weapon.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job the scripts offer, then the rules they rest on, played through the real
/// scripts in the example's scenes.
/// </summary>
public class JobTests
{
    /// <summary>
    /// True when GameObject.Find returns an object of that name; the menu tests use it to tell
    /// which panel is up.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void StartMenuOpensModesShowsCreditsAndQuits()
    {
        Play.Start();
        // Play.Keys presses the keys and runs exactly one frame, so each assertion below sees the
        // state right after that frame.
        Play.Keys(KeyCode.C);
        Assert.True(Shown("CreditScene"));
        Assert.False(Shown("MainMenu"));
        Play.Keys(KeyCode.Escape);
        Assert.False(Shown("CreditScene"));
        Assert.True(Shown("MainMenu"));
        Play.Keys(KeyCode.S);
        Assert.True(Shown("SelectType"));
        Assert.False(Shown("MainMenu"));
        Play.Keys(KeyCode.E);
        Assert.True(Host.hasQuit);
    }

    [Fact]
    public void MenuKeysAreIgnoredWhileTheCreditsShow()
    {
        Play.Start();
        Play.Keys(KeyCode.C);
        // S and E come while the credits panel is up; the asserts check that neither opened the
        // mode panel nor quit.
        Play.Keys(KeyCode.S);
        Play.Keys(KeyCode.E);
        Assert.False(Shown("SelectType"));
        Assert.False(Host.hasQuit);
        Assert.True(Shown("CreditScene"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void StartingAGameLoadsTheLevelAndRegistersThePlayers(int players)
    {
        // Play.Level presses S, then L for one player or R for two, and waits 0.2 seconds of game
        // time before reading Manager.instance.
        Manager manager = Play.Level(players);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Assert.Same(GameObject.Find("CanvasCAZZO").GetComponent<MainCanvas>(), manager.mainCanvas);
        Assert.Same(GameObject.Find("SceneManagere").GetComponent<SceneManagere>(), manager.sM);
        Assert.Equal(players, Play.All<CharacterController>().Length);
        // The first character is expected at x 0 with id 0; the second, when there are two
        // players, at x 2 with id 1.
        Assert.Equal(0f, manager.characterOne.transform.position.x);
        Assert.Equal(0, manager.characterOne.playerId);
        if (players == 2)
        {
            Assert.Equal(2f, manager.characterTwo.transform.position.x);
            Assert.Equal(1, manager.characterTwo.playerId);
        }
        // An empty Host.exceptions means Host recorded no exception during the frames played.
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ManagerStaysOneAndPlaysTheMusicOfEachScene()
    {
        Play.Start();
        Manager manager = Manager.instance;
        AudioSource music = manager.GetComponent<AudioSource>();
        Assert.Same(manager.mainTheme, music.clip);
        Assert.True(music.isPlaying);
        Play.Keys(KeyCode.S);
        Play.Keys(KeyCode.L);
        // The short wait lets the level load before health is set to zero, which ends the game and
        // should switch the music clip.
        Host.Wait(0.1);
        manager.sM.health = 0;
        Host.Wait(0.1);
        Assert.Same(manager.gameOverClip, music.clip);
        Assert.True(music.isPlaying);
        Play.Keys(KeyCode.R);
        Host.Wait(0.1);
        Assert.Equal("StartingScene", SceneManager.GetActiveScene().name);
        // After the return to StartingScene the same Manager is still the instance and is the only
        // one, so it is carried across scene loads rather than rebuilt.
        Assert.Same(manager, Manager.instance);
        Assert.Single(Play.All<Manager>());
        Assert.Same(manager.mainTheme, music.clip);
    }

    [Fact]
    public void LevelClockSpawnsWeaponsDrainsAndClampsHealthAndEndsTheGame()
    {
        Manager manager = Play.Level(1);
        SceneManagere level = manager.sM;
        Weapon first = Play.LooseWeapon();
        Assert.Equal(-6, first.transform.position.x, 0.31);
        float health = level.health;
        Host.Wait(1);
        // One second of game time lowers health by exactly level.amount.
        Assert.Equal(health - level.amount, level.health);
        // The bar fill is level health over the manager's full health; with 90 of 100 it would
        // read 0.9.
        Assert.Equal(level.health / manager.health, level.healthBar.fillAmount);
        // Pinning the spawn interval range to (0, 10) lets the waits below count spawns: 9 more
        // seconds give a second weapon, another 10 a third.
        level.timeIntervial = new[] { new Vector2(0, 10) };
        Host.Wait(9);
        Assert.Equal(2, Play.All<Weapon>().Length);
        Host.Wait(10);
        Assert.Equal(3, Play.All<Weapon>().Length);
        manager.score = 40;
        // 500 is above the manager's full health, so after one frame health is expected back at
        // that maximum, and the score text shows 40.
        level.health = 500;
        Host.Frame();
        Assert.Equal("40", level.score.text);
        Assert.Equal(manager.health, level.health);
        level.health = 0;
        // SceneManager.LoadScene only marks the scene pending for the end of the frame, so one
        // frame is enough for GameOver to be active.
        Host.Frame();
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EachPlayerMovesOnItsOwnAxesUnlessHeldStill()
    {
        Manager manager = Play.Level(2);
        CharacterController one = manager.characterOne;
        CharacterController two = manager.characterTwo;
        Host.SetAxis("Horizontal", 1);
        Host.Wait(1);
        // Horizontal at 1 for one second moves the first character from x 0 to 5, five units a
        // second; the second stays at 2 because it reads its own axes.
        Assert.Equal(5, one.transform.position.x, 0.01);
        Assert.Equal(2, two.transform.position.x, 0.01);
        Animator animator = one.GetComponent<Animator>();
        Assert.True(animator.GetBool("isMoving"));
        Assert.Equal(1, animator.GetFloat("VelX"));
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("VerticalTwo", 1);
        Host.Wait(0.4);
        // VerticalTwo at 1 for 0.4 seconds moves the second character 2 units in z, the same five
        // units a second.
        Assert.Equal(2, two.transform.position.z, 0.01);
        Assert.False(animator.GetBool("isMoving"));
        Assert.Equal(1, two.GetComponent<Animator>().GetFloat("VelY"));
        one.canMove = false;
        Host.SetAxis("Horizontal", 1);
        Host.Wait(0.4);
        // With canMove false the axis is ignored and x stays at 5.
        Assert.Equal(5, one.transform.position.x, 0.01);
    }

    [Fact]
    public void GrabTakesAWeaponInReachAndDropGivesBackItsPhysics()
    {
        Manager manager = Play.Level(1);
        CharacterController one = manager.characterOne;
        // E with no weapon in reach must leave isGrabbing false.
        Play.Keys(KeyCode.E);
        Assert.False(one.isGrabbing);
        Weapon weapon = Play.LooseWeapon();
        // Grab stands one unit behind the weapon in z so the grab trigger covers it.
        Play.Grab(one, weapon);
        Assert.Same(one.hands, weapon.transform.parent);
        Assert.Same(weapon.gameObject, one.weapon);
        Assert.Equal(weapon.tollsToUse[0].ToString(), manager.mainCanvas.characterOneImage.sprite.name);
        Assert.False(weapon.ownCollider.enabled);
        Assert.True(weapon.rb.isKinematic);
        // A second E with the weapon held drops it, restoring collider and non-kinematic body and
        // blanking the HUD image.
        Play.Keys(KeyCode.E);
        Assert.Null(weapon.transform.parent);
        Assert.True(weapon.ownCollider.enabled);
        Assert.False(weapon.rb.isKinematic);
        Assert.Same(manager.mainCanvas.blank.sprite, manager.mainCanvas.characterOneImage.sprite);
    }

    [Fact]
    public void WorkingAStationAdvancesTheWeaponAndQTakesItBack()
    {
        CharacterController one = Play.Holding(1, 0, out Weapon weapon);
        Manager manager = Manager.instance;
        // Give walks to the station named by tollsToUse[arrayPosition] and presses the give key, Q
        // for player one.
        Tools station = Play.Give(one);
        Assert.Same(weapon.gameObject, station.weaponInIt);
        Assert.True(station.isInSickMode);
        Assert.Contains(station.keybind, new[] { "F", "C", "U", "K" });
        Assert.Equal(station.keybind, station.imagePosition.GetComponent<SpriteRenderer>().sprite.name);
        // Three presses of the prompted key each spawn one clone named after the station and
        // finish the step, moving arrayPosition from 0 to 1.
        for (int press = 0; press < 3; press++)
        {
            Play.Keys(Play.WorkKey(one, station.keybind));
        }
        Assert.Equal(3, Play.Count(station.name + "(Clone)"));
        Assert.Equal(1, weapon.arrayPosition);
        Assert.True(station.isReadyToGive);
        // Q at the ready station hands the weapon back, and the HUD now names the next tool,
        // tollsToUse[1].
        Play.Keys(KeyCode.Q);
        Assert.Same(weapon.gameObject, one.weapon);
        Assert.Same(one.hands, weapon.transform.parent);
        Assert.Equal(weapon.tollsToUse[1].ToString(), manager.mainCanvas.characterOneImage.sprite.name);
    }

    [Fact]
    public void AStationThatIsNotTheNextToolIgnoresTheWeapon()
    {
        CharacterController one = Play.Holding(1, 0, out Weapon weapon);
        Manager manager = Manager.instance;
        // With the weapon still at step 0, the ConveyorBelt delivery station is not its next tool,
        // so Q leaves the weapon held and the score at 0.
        Tools delivery = Play.Station("ConveyorBelt");
        Play.Go(one, delivery.transform.position);
        Play.Keys(KeyCode.Q);
        Assert.Same(weapon.gameObject, one.weapon);
        Assert.True(delivery.weaponInIt == null);
        Assert.Equal(0, manager.score);
    }

    [Fact]
    public void AWrongKeyDoesNotCount()
    {
        CharacterController one = Play.Holding(1, 0, out Weapon weapon);
        Tools station = Play.Give(one);
        // Picks the first of F, C, U and K that differs from the prompt.
        string wrong = new[] { "F", "C", "U", "K" }.First(key => key != station.keybind);
        Play.Keys(Play.WorkKey(one, wrong));
        // timeToPress stays at 3 and no clone appears, so the press was not counted.
        Assert.Equal(3, station.timeToPress);
        Assert.Equal(0, Play.Count(station.name + "(Clone)"));
    }

    [Fact]
    public void TheRepairedSpriteAppearsAtTheThirdFromLastStep()
    {
        CharacterController one = Play.Holding(1, 0, out Weapon weapon);
        SpriteRenderer look = weapon.weaponToRepairTheSprite.GetComponent<SpriteRenderer>();
        // WorkUntil stops when arrayPosition reaches Length - 3; with six tools that is step 3,
        // where the sprite still bears the weapon type's name.
        Play.WorkUntil(one, weapon.tollsToUse.Length - 3);
        Assert.Equal(weapon.weaponType.ToString(), look.sprite.name);
        Play.Work(one);
        Assert.Same(weapon.repairedWepaon, look.sprite);
    }

    [Fact]
    public void TheDummyLocksTheCharacterFiresAndGivesTheWeaponBack()
    {
        CharacterController one = Play.Holding(1, 0, out Weapon weapon);
        // Stopping at Length - 2 makes the next tool the dummy.
        Play.WorkUntil(one, weapon.tollsToUse.Length - 2);
        Tools dummy = Play.Give(one);
        Assert.Equal(15, one.gameObject.layer);
        Assert.False(one.canMove);
        Assert.True(one.inDummy);
        // The expected animator flag is "is" plus the first listed kind contained in the type's
        // name; a type whose name contains Orb checks isOrb.
        string flag = "is" + new[] { "Sword", "Staff", "Orb", "Gatling", "Blunder" }.First(kind => weapon.weaponType.ToString().Contains(kind));
        Animator animator = one.GetComponent<Animator>();
        Assert.True(animator.GetBool(flag));
        // E is pressed while in the dummy; grabbing must stay off.
        Play.Keys(KeyCode.E);
        Assert.False(one.isGrabbing);
        // The first work press at the dummy fires one bullet.
        Play.Keys(Play.WorkKey(one, dummy.keybind));
        Assert.Equal(1, Play.Count("Bullet(Clone)"));
        // Pressing on until the dummy leaves sick mode returns the weapon to the hands without Q,
        // restores layer 9 and movement, and leaves arrayPosition at Length - 1.
        while (dummy.isInSickMode)
        {
            Play.Keys(Play.WorkKey(one, dummy.keybind));
        }
        Assert.Same(weapon.gameObject, one.weapon);
        Assert.Same(one.hands, weapon.transform.parent);
        Assert.Equal(9, one.gameObject.layer);
        Assert.True(one.canMove);
        Assert.False(one.blockGrab);
        Assert.Equal(weapon.tollsToUse.Length - 1, weapon.arrayPosition);
        // The weapon flag is only expected to clear after one more frame.
        Host.Frame();
        Assert.False(animator.GetBool(flag));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void DeliveryScoresHealsPlaysItsEffectAndFreesTheStation(int playerId)
    {
        // Two players are started so either id can deliver; player two works through the Joystick2
        // buttons that Play maps.
        CharacterController player = Play.Holding(2, playerId, out Weapon weapon);
        Manager manager = Manager.instance;
        // Zero drain keeps health at 50 until the delivery, so the heal can be checked exactly.
        manager.sM.amount = 0;
        manager.sM.health = 50;
        Play.WorkUntil(player, weapon.tollsToUse.Length - 1);
        Tools delivery = Play.Give(player);
        Assert.Equal(weapon.points, manager.score);
        Assert.Equal(50 + weapon.healthGain, manager.sM.health);
        Assert.Equal(1, Play.Count("DeliveryVFX(Clone)"));
        Assert.True(weapon == null);
        Assert.True(delivery.weaponInIt == null);
        Assert.Null(player.weapon);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LavaTakesWeaponsAndCharactersThatRespawn()
    {
        Manager manager = Play.Level(1);
        manager.sM.amount = 0;
        CharacterController one = manager.characterOne;
        Weapon weapon = Play.LooseWeapon();
        Play.Grab(one, weapon);
        float health = manager.sM.health;
        // Setting the position onto the lava and running a frame is expected to remove the
        // character at once and release the weapon with its collider on.
        Play.Go(one, GameObject.Find("Lava").transform.position);
        Assert.True(one == null);
        Assert.Null(weapon.transform.parent);
        Assert.True(weapon.ownCollider.enabled);
        // The released weapon is expected gone one frame later, with health lowered by its
        // healthLoost.
        Host.Frame();
        Assert.True(weapon == null);
        Assert.Equal(health - weapon.healthLoost, manager.sM.health);
        // The 0.2-second margin past respawnTime lets the respawn happen before the check.
        Host.Wait(manager.respawnTime + 0.2);
        Assert.True(manager.characterOne != null);
        Assert.Equal(0f, manager.characterOne.transform.position.z);
    }

    [Fact]
    public void DeathByAShotReleasesTheWeaponAndRespawns()
    {
        CharacterController one = Play.Holding(1, 0, out Weapon weapon);
        Manager manager = Manager.instance;
        // DieFromBullet is called directly instead of firing a shot; the following frame applies
        // the death.
        one.DieFromBullet();
        Host.Frame();
        Assert.True(one == null);
        Assert.Null(weapon.transform.parent);
        Assert.True(weapon.ownCollider.enabled);
        Assert.False(weapon.rb.isKinematic);
        Host.Wait(manager.respawnTime + 0.2);
        Assert.True(manager.characterOne != null);
        Assert.Equal(0f, manager.characterOne.transform.position.x);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void GameOverShowsThePanelOfTheModeAndTheScoreThenResetsIt(int players)
    {
        Manager manager = Play.Level(players);
        // Score 70 must show on the mode's game over panel, after which the manager's score is
        // reset to 0.
        manager.score = 70;
        manager.sM.health = 0;
        Host.Wait(0.1);
        Assert.Equal(players == 1, Shown("One"));
        Assert.Equal(players == 2, Shown("Two"));
        Assert.Equal("70", GameObject.Find("Score").GetComponent<Text>().text);
        Assert.Equal(0, manager.score);
        Play.Keys(KeyCode.R);
        Assert.Equal("StartingScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HudRefreshShowsTheNextToolOrBlank()
    {
        Play.Holding(2, 0, out Weapon weapon);
        MainCanvas canvas = Manager.instance.mainCanvas;
        // Clearing the sprite first proves that checkPlayerOne sets it again from the held
        // weapon's next tool.
        canvas.characterOneImage.sprite = null;
        canvas.checkPlayerOne();
        Assert.Equal(weapon.tollsToUse[0].ToString(), canvas.characterOneImage.sprite.name);
        canvas.characterTwoImage.sprite = null;
        // Player two holds nothing, so the refresh shows the blank sprite.
        canvas.checkPlayerTwo();
        Assert.Same(canvas.blank.sprite, canvas.characterTwoImage.sprite);
    }

    [Fact]
    public void StickToBallFollowsTheBallAndGoesWithIt()
    {
        Play.Level(1);
        var ball = new GameObject("Ball");
        // The holder is built by hand: its sprite should follow the ball's x, and once the ball is
        // destroyed the holder should be gone two frames later.
        var holder = new GameObject("Holder").AddComponent<StickToBall>();
        holder.sprite = new GameObject("BallSprite");
        holder.ballPosition = ball;
        ball.transform.position = new Vector3(3, 0, 2);
        Host.Frame();
        Assert.Equal(3, holder.sprite.transform.position.x);
        Object.Destroy(ball);
        Host.Frame();
        Host.Frame();
        Assert.True(holder == null);
    }
}
