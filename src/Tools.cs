/*
 * A workstation where a weapon is repaired. SikoMode starts a prompt by picking a random key and
 * showing its sprite. Done, TenenteDone and TenenteDoneTwo end the prompt, clear the prompt
 * sprite, restore timeToPress and advance the weapon's arrayPosition to its next required tool.
 * Points adds the weapon's points and healthGain to the shared score and level health.
 */
using UnityEngine;

public class Tools : MonoBehaviour
{
    /// <summary>
    /// Mirrors Weapon.toolsList member for member.
    /// </summary>
    public enum toolsList 
    {
        Forge,
        Anvil,
       OilBarrel,
       Workbench,
       Disassembler,
       DummySword,
       PolishingLeather,
       MagicChalice,
       CrystalMine,
       ConveyorBelt,
       GrindingStone,
       DummyBlunderbuss,
       DummyGatling,
       DummyMagicOrb,
        DummyMagicStaff
    }

    public toolsList toolList;

    public int timeToPress;
    public bool isInSickMode;

    public Transform weaponPosition;

    public string keybind;
    /// <summary>
    /// Stores the starting value of timeToPress so that each completion can restore it.
    /// </summary>
    public int YAS;

    public bool isReadyToGive;

    public GameObject weaponInIt;
    public Manager manager;

    public GameObject bulletType;


    public string[] keyboardKeys;
    public Sprite[] images;
    public GameObject imagePosition;

    public Sprite voiceInTheVoid;

    public void SikoMode()
    {
        isInSickMode = true;

        // Integer Random.Range(0, 4) picks index 0 to 3, so only the first four keyboardKeys
        // entries are ever used, and the array needs at least four.
        keybind = keyboardKeys[Random.Range(0, 4)];

        // Shows the sprite whose name equals the key string. If none matches, the previous sprite
        // stays.
        for (int x = 0; x < images.Length; x++)
        {
            if (keybind == images[x].name)
            {
                imagePosition.GetComponent<SpriteRenderer>().sprite = images[x];
            }
        }
    }

    public void Done()
    {
        isInSickMode = false;
        imagePosition.GetComponent<SpriteRenderer>().sprite = voiceInTheVoid;
        keybind = null;
        timeToPress = YAS;
        isReadyToGive = true;

        // Checked before the increment. For example, with five tools, reaching position 2 swaps in
        // the repaired sprite and then moves to position 3.
        if(weaponInIt.GetComponent<Weapon>().arrayPosition == weaponInIt.GetComponent<Weapon>().tollsToUse.Length - 3)
        {

            weaponInIt.GetComponent<Weapon>().weaponToRepairTheSprite.GetComponent<SpriteRenderer>().sprite = weaponInIt.GetComponent<Weapon>().repairedWepaon;
        }

        weaponInIt.GetComponent<Weapon>().arrayPosition++;
    }

    /// <summary>
    /// Like Done without the repaired-sprite check, and it also calls Boom on character one.
    /// </summary>
    public void TenenteDone()
    {
        isInSickMode = false;
        keybind = null;
        timeToPress = YAS;
        isReadyToGive = true;
        weaponInIt.GetComponent<Weapon>().arrayPosition++;
        imagePosition.GetComponent<SpriteRenderer>().sprite = voiceInTheVoid;

        manager.characterOne.Boom();
    }

    /// <summary>
    /// Like TenenteDone, but calls Boom on character two.
    /// </summary>
    public void TenenteDoneTwo()
    {
        isInSickMode = false;
        imagePosition.GetComponent<SpriteRenderer>().sprite = voiceInTheVoid;
        keybind = null;
        timeToPress = YAS;
        isReadyToGive = true;
        weaponInIt.GetComponent<Weapon>().arrayPosition++;

        manager.characterTwo.Boom();
    }

    /// <summary>
    /// healthGain goes straight into SceneManagere health, whose Update clamps it to the maximum.
    /// </summary>
    public void Points()
    {
        manager.score += weaponInIt.GetComponent<Weapon>().points;
        manager.sM.health += weaponInIt.GetComponent<Weapon>().healthGain;
    }    

    void Update()
    {
    }

    void Start()
    {
        manager = Manager.instance;
        // Runs after the Inspector value is loaded, so YAS captures the configured time.
        YAS = timeToPress;

    }
}
