/*
 * A broken weapon that players carry between workstations. Entering or leaving a grab trigger (tag
 * Grab for player one, GrabTwo for player two) offers or withdraws it as that character's gWeapon
 * while the character is not grabbing, and Lava costs level health and destroys it. BecomeChild
 * and BecomeChildTwo attach it to a character's hands and show the next tool on the HUD; UnChild
 * and UnChildTwo undo this. Tools advances arrayPosition through tollsToUse as repair steps
 * finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{
    public enum weaponList
    {
        SwordBroken,
        SwordRusty,
       BlunderbussBrokenBarrel,
       BlunderbussBrokenHandle,
       MagicOrbBroken,

       MagicOrbLow,
       MagicStaffBrokenHandle,
       MagicStaffBrokenCrystal,
       GatlingBroken
    }

    /// <summary>
    /// Mirrors Tools.toolsList, and member names are compared with HUD sprite names.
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

    public weaponList weaponType;

    public int points;
    /// <summary>
    /// Index into tollsToUse of the next required tool. It must stay below tollsToUse.Length
    /// wherever it is used as an index.
    /// </summary>
    public int arrayPosition;

    /// <summary>
    /// The ordered tools needed for repair, one per step.
    /// </summary>
    public toolsList[] tollsToUse;

    [HideInInspector]
    public Collider ownCollider;
    [HideInInspector]
    public Manager manager;
    [HideInInspector]
    public Weapon thisWeapon;





    public Rigidbody rb;
    /// <summary>
    /// Health taken from the level when the weapon falls into lava. healthGain is what Tools.Points
    /// adds back.
    /// </summary>
    public float healthLoost;
    public float healthGain;

    public Sprite repairedWepaon;
    public GameObject weaponToRepairTheSprite;

    /// <summary>
    /// Components and the singleton are cached in Awake, so they are set before any trigger or
    /// attach call.
    /// </summary>
    void Awake()
    {
        manager = Manager.instance;
        thisWeapon = this;
        ownCollider = this.gameObject.GetComponent<Collider>();
        rb = this.gameObject.GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Grab")
        {
            // Skipped while the character is already grabbing, so a weapon brushed past does not
            // replace the offered one.
            if(manager.characterOne.isGrabbing == false)
            {
                manager.characterOne.canGrab = true;
                manager.characterOne.gWeapon = thisWeapon;
            }
        }
        else if(other.tag == "GrabTwo")
        {
            if (manager.characterTwo.isGrabbing == false)
            {
                manager.characterTwo.canGrab = true;
                manager.characterTwo.gWeapon = thisWeapon;
            }
        }
   
        else if(other.tag == "Lava")
        {
            // Lava lowers SceneManagere health directly; its Update clamps the value and triggers
            // game over at zero.
            manager.sM.health -= healthLoost;
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Grab")
        {
            // Cleared only while the character is not grabbing, so the reference to a carried
            // weapon stays set.
            if (manager.characterOne.isGrabbing == false)
            {
                manager.characterOne.canGrab = false;
                manager.characterOne.gWeapon = null;
            }
        }
        else if (other.tag == "GrabTwo")
        {
            if (manager.characterTwo.isGrabbing == false)
            {
                manager.characterTwo.canGrab = false;
                manager.characterTwo.gWeapon = null;
            }
        }
    }

    /// <summary>
    /// Sets this as character one's weapon and shows the sprite for its current tool, using the
    /// same lookup as MainCanvas.checkPlayerOne. The collider is then disabled and the rigidbody
    /// made kinematic so the weapon stops triggering and falling, and it is snapped to and parented
    /// under the hands so it follows them.
    /// </summary>
    public void BecomeChild()
    {
        manager.characterOne.weapon = this.gameObject;

        for (int x = 0; x < manager.mainCanvas.images.Length; x++)
        {
            if (manager.characterOne.weapon.GetComponent<Weapon>().tollsToUse[manager.characterOne.weapon.GetComponent<Weapon>().arrayPosition].ToString() == manager.mainCanvas.images[x].name)
            {
                manager.mainCanvas.characterOneImage.sprite = manager.mainCanvas.images[x];
            }
        }

        ownCollider.enabled = false;
        rb.isKinematic = true;

        this.gameObject.transform.position = manager.characterOne.hands.position;
        // Parenting after the move keeps it exactly at the hands' position.
        this.gameObject.transform.parent = manager.characterOne.hands;
    }

    /// <summary>
    /// Blanks character one's HUD image and clears both of that character's references. It then
    /// turns collision and physics back on and detaches the weapon where it is, so it can fall and
    /// be grabbed again.
    /// </summary>
    public void UnChild()
    {
        manager.mainCanvas.characterOneImage.sprite = manager.mainCanvas.blank.sprite;

        manager.characterOne.gWeapon = null;
        manager.characterOne.weapon = null;
        ownCollider.enabled = true;
        rb.isKinematic = false;

        this.gameObject.transform.parent = null;
    }

    /// <summary>
    /// BecomeChild for character two, its image and its hands.
    /// </summary>
    public void BecomeChildTwo()
    {
        manager.characterTwo.weapon = this.gameObject;



        for (int x = 0; x < manager.mainCanvas.images.Length; x++)
        {
            if (manager.characterTwo.weapon.GetComponent<Weapon>().tollsToUse[manager.characterTwo.weapon.GetComponent<Weapon>().arrayPosition].ToString() == manager.mainCanvas.images[x].name)
            {
                manager.mainCanvas.characterTwoImage.sprite = manager.mainCanvas.images[x];
            }
        }

        ownCollider.enabled = false;
        rb.isKinematic = true;

        this.gameObject.transform.position = manager.characterTwo.hands.position;
        this.gameObject.transform.parent = manager.characterTwo.hands;
    }

    /// <summary>
    /// UnChild for character two.
    /// </summary>
    public void UnChildTwo()
    {
        manager.mainCanvas.characterTwoImage.sprite = manager.mainCanvas.blank.sprite;

        manager.characterTwo.gWeapon = null;
        manager.characterTwo.weapon = null;
        ownCollider.enabled = true;
        rb.isKinematic = false;

        this.gameObject.transform.parent = null;
    }
}
