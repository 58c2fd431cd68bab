/*
 * Controls one player character: FixedUpdate moves it from input axes, and Update reads button
 * presses to grab or drop a loose weapon, place a carried weapon on an overlapping tool station or
 * take one back, and press a station's key until its count runs out. Trigger callbacks fill two
 * parallel lists of the stations in reach, and every station action walks them. A weapon's current
 * step is tollsToUse[arrayPosition], and that step decides which station accepts it and what
 * happens there. Spawn registers the character with the Manager after a short delay; lava or
 * DieFromBullet drop the weapon, start a Manager respawn coroutine and destroy the character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each character has its own instance of this component. playerId tells the two players apart for
/// input, while the GameObject tag decides which Weapon parenting methods and which Manager respawn
/// coroutine are used.
/// </summary>
public class CharacterController : MonoBehaviour
{
    /// <summary>
    /// Movement rate in world units per second. FixedUpdate multiplies it by Time.fixedDeltaTime,
    /// so speed 5 with a 0.02 s step moves 0.1 units per physics step.
    /// </summary>
    [SerializeField] public float speed;
    /// <summary>
    /// Must be true for a grab press to pick anything up. The grab path sets it back to false, and
    /// nothing in this class sets it true again.
    /// </summary>
    public bool canGrab;
    /// <summary>
    /// True while a weapon is held. Update copies it into the animator's isGrabbing flag every
    /// frame, and the drop branch is chosen by this flag. The give path tests the weapon field
    /// instead.
    /// </summary>
    public bool isGrabbing;
    /// <summary>
    /// Transform that a taken weapon is moved to and parented under, so the weapon follows the
    /// character.
    /// </summary>
    public Transform hands;
    /// <summary>
    /// Weapon component of the held or targeted weapon. Grab and drop call it, take sets it from
    /// the station's weapon, and every hand-over clears it together with weapon.
    /// </summary>
    public Weapon gWeapon;
    /// <summary>
    /// GameObject of a weapon taken from a station. The give path requires it to be non-null, and
    /// every dip path requires it to be null.
    /// </summary>
    public GameObject weapon;
    /// <summary>
    /// Shared Manager singleton, fetched in Awake. It holds the HUD canvas, the two character
    /// registrations and the respawn coroutines.
    /// </summary>
    public Manager manager;
    /// <summary>
    /// 0 selects the keyboard keys, the first joystick's buttons and the unsuffixed axes. 1 selects
    /// the second joystick's buttons and the Two axes. Any other value leaves the character with no
    /// input and no registration.
    /// </summary>
    public int playerId;
    /// <summary>
    /// Gates all movement in FixedUpdate. It is cleared when the character is locked onto a station
    /// and restored when that station's count runs out.
    /// </summary>
    public bool canMove;
    /// <summary>
    /// Blocks only the grab/drop block of Update. Give, take and dip presses still run while it is
    /// set.
    /// </summary>
    public bool blockGrab;
    /// <summary>
    /// True while the character stands locked on a station after handing over a weapon at its
    /// second-to-last step. Dip presses then spawn the station's bulletType instead of a VFX, and
    /// Update drives the animator's weapon-type flags from it.
    /// </summary>
    public bool inDummy;
    /// <summary>
    /// Prefabs matched by GameObject name against a station's toolList text. Outside dummy mode,
    /// every match is spawned on a dip press, and a station with no matching prefab shows nothing.
    /// </summary>
    public GameObject[] interactionVFXs;
    /// <summary>
    /// Spawned at the character's position when a weapon is delivered at its last step.
    /// </summary>
    public GameObject deliveryVFX;
    public bool isMoving;
    /// <summary>
    /// Fetched in Start, which Unity runs before the first Update or FixedUpdate. Those methods can
    /// therefore use it without a null check, as long as the GameObject has an Animator.
    /// </summary>
    Animator animator;

    /// <summary>
    /// Station GameObjects whose trigger this character currently overlaps. Entries are added in
    /// OnTriggerEnter and removed in OnTriggerExit, and each one must carry a Tools component.
    /// </summary>
    public List<GameObject> toolsInteracting;
    /// <summary>
    /// toolList texts of the same stations, added and removed alongside toolsInteracting so both
    /// lists keep the same count. Two overlapping stations with the same tool name give duplicate
    /// strings, and List.Remove then drops the first equal one.
    /// </summary>
    public List<string> toolInteractingName;

    /// <summary>
    /// Runs before Start. Starting Spawn here begins the 0.1 s countdown to Manager registration as
    /// soon as the object exists.
    /// </summary>
    private void Awake()
    {
        // Manager.instance must already be set when this Awake runs, because the reference is read
        // only once here.
        manager = Manager.instance;
        // Started by name, which Unity looks up on this component. The coroutine stops if this
        // object is destroyed before the delay ends, and then nothing is registered.
        StartCoroutine("Spawn");
    }

    /// <summary>
    /// Resets the lock flags whatever the Inspector held, so each character begins free to move and
    /// grab and outside dummy mode.
    /// </summary>
    private void Start()
    {
        isGrabbing = false;
        blockGrab = false;
        canMove = true;
        inDummy = false;
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Each frame handles four separate groups in a fixed order: grab or drop, give or take, dip,
    /// then animator syncing. GetKeyDown is true only on the frame a button goes down, so every
    /// press acts once. A give that empties the hands in this frame lets a dip press in the same
    /// frame run.
    /// </summary>
    private void Update()
    {
        // The whole grab/drop block is skipped while the character is locked on a station.
        if (blockGrab == false)
        {
            //Grab weapons
            if (playerId == 0)
            {
                // Player one grabs or drops with E or the first joystick's button 5. One press
                // toggles: it grabs when isGrabbing is false and drops otherwise.
                if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Joystick1Button5))
                {
                    if (isGrabbing == false)
                    {
                        // gWeapon is called without a null check, so whatever sets canGrab to true
                        // must also have set gWeapon.
                        if (canGrab == true)
                        {
                            //Grab
                            if (gameObject.tag == "Player")
                            {
                                // canGrab is cleared so the grab cannot repeat until something
                                // sets it true again.
                                canGrab = false;
                                isGrabbing = true;
                                animator.SetBool("isGrabbing", true);
                                gWeapon.BecomeChild();
                            }
                            else if (gameObject.tag == "PlayerTwo")
                            {
                                canGrab = false;
                                isGrabbing = true;
                                animator.SetBool("isGrabbing", true);
                                gWeapon.BecomeChildTwo();
                            }
                        }
                    }
                    else
                    {
                        //Drop
                        if (gameObject.tag == "Player")
                        {
                            // Dropping hands the weapon to Weapon.UnChild and clears the flag. The
                            // gWeapon and weapon fields are left as they are.
                            gWeapon.UnChild();
                            isGrabbing = false;
                            animator.SetBool("isGrabbing", false);
                        }
                        else if (gameObject.tag == "PlayerTwo")
                        {
                            // The same drop for a PlayerTwo-tagged character, through UnChildTwo.
                            gWeapon.UnChildTwo();
                            isGrabbing = false;
                            animator.SetBool("isGrabbing", false);
                        }
                    }
                }
            }
            else if (playerId == 1)
            {
                // Player two has only the second joystick's button 5 for grab and drop, with no
                // keyboard key. The body is the same tag-based grab or drop as player one's.
                if (Input.GetKeyDown(KeyCode.Joystick2Button5))
                {
                    if (isGrabbing == false)
                    {
                        if (canGrab == true)
                        {
                            //Grab
                            if (gameObject.tag == "Player")
                            {
                                canGrab = false;
                                isGrabbing = true;
                                animator.SetBool("isGrabbing", true);
                                gWeapon.BecomeChild();
                            }
                            else if (gameObject.tag == "PlayerTwo")
                            {
                                canGrab = false;
                                isGrabbing = true;
                                animator.SetBool("isGrabbing", true);
                                gWeapon.BecomeChildTwo();
                            }
                        }
                    }
                    else
                    {
                        //Drop
                        if (gameObject.tag == "Player")
                        {
                            gWeapon.UnChild();
                            isGrabbing = false;
                            animator.SetBool("isGrabbing", false);
                        }
                        else if (gameObject.tag == "PlayerTwo")
                        {
                            gWeapon.UnChildTwo();
                            isGrabbing = false;
                            animator.SetBool("isGrabbing", false);
                        }
                    }
                }
            }
        }
        //Give weapon
        if (playerId == 0)
        {
            // Player one gives or takes with Q or the first joystick's button 4. With a weapon in
            // hand, the press tries to place it on a station. With empty hands, it takes a
            // finished weapon from the first ready station in reach.
            if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Joystick1Button4))
            {
                // With no stations in reach there is nothing to give to or take from, and the
                // press does nothing.
                if (toolInteractingName.Count != 0)
                {
                    if (weapon != null)
                    {
                        // This pre-check requires the weapon's current step,
                        // tollsToUse[arrayPosition], to name at least one station in reach. For
                        // example, tollsToUse {ToolA, ToolB} with arrayPosition 0 needs an
                        // overlapping station whose toolList reads ToolA. gWeapon is read
                        // unchecked because take sets it together with weapon.
                        if (toolInteractingName.Contains(gWeapon.tollsToUse[gWeapon.arrayPosition].ToString()))
                        {
                            // Stations are tried in list order, but only the first that passes all
                            // checks gets the weapon. Placing it nulls gWeapon, and the gWeapon
                            // check below then rejects the rest.
                            for (int i = 0; i < toolsInteracting.Count; i++)
                            {
                                // A station still flagged isReadyToGive, or already holding a
                                // weaponInIt, cannot take another weapon.
                                if (toolsInteracting[i].GetComponent<Tools>().isReadyToGive == false)
                                {
                                    if (toolsInteracting[i].GetComponent<Tools>().weaponInIt == null)
                                    {
                                        // An earlier pass of this loop may already have handed the
                                        // weapon over and set gWeapon to null. Without this check,
                                        // the next line would throw on that null.
                                        if (gWeapon != null)
                                        {
                                            // The station's toolList and the weapon's current step
                                            // are compared by their ToString text, so the station
                                            // must be the one this step names.
                                            if (toolsInteracting[i].GetComponent<Tools>().toolList.ToString() == gWeapon.tollsToUse[gWeapon.arrayPosition].ToString())
                                            {
                                                // The step position picks one of three outcomes.
                                                // With a tollsToUse length of 3, arrayPosition 2 is
                                                // the last step and delivers the weapon, 1 is second
                                                // to last and locks the character on the station,
                                                // and 0 places the weapon normally. With length 1,
                                                // position 0 already counts as the last step.
                                                if (gWeapon.arrayPosition == gWeapon.tollsToUse.Length-1)
                                                {
                                                    // Delivery blanks the HUD slot, records the weapon
                                                    // in the station, scores through Points, spawns the
                                                    // delivery effect and destroys the weapon.
                                                    // weaponInIt is assigned before Points runs, so
                                                    // Points can read it.
                                                    manager.mainCanvas.characterOneImage.sprite = manager.mainCanvas.blank.sprite;
                                                    toolsInteracting[i].GetComponent<Tools>().weaponInIt = weapon;
                                                    toolsInteracting[i].GetComponent<Tools>().Points();
                                                    Instantiate(deliveryVFX, gameObject.transform.position, Quaternion.identity);
                                                    // Destroy takes effect at the end of the frame. The
                                                    // fields are nulled right away, so later checks in
                                                    // this Update treat the hands as empty.
                                                    Destroy(weapon);
                                                    weapon = null;
                                                    gWeapon = null;
                                                    isGrabbing = false;
                                                    animator.SetBool("isGrabbing", false);
                                                }
                                                else if (gWeapon.arrayPosition == gWeapon.tollsToUse.Length - 2)
                                                {
                                                    // The second-to-last step locks the character
                                                    // (canMove false, blockGrab true), marks it inDummy,
                                                    // lifts it onto the station and puts it on layer 15.
                                                    // The weapon is left at the station's
                                                    // weaponPosition. The lock lifts only when dip
                                                    // presses bring this station's timeToPress below 1.
                                                    manager.mainCanvas.characterOneImage.sprite = manager.mainCanvas.blank.sprite;
                                                    canMove = false;
                                                    blockGrab = true;
                                                    toolsInteracting[i].GetComponent<Tools>().weaponInIt = weapon;
                                                    inDummy = true;
                                                    // The character's position is the station's plus 0.5
                                                    // on Y, and it stays there because canMove is now
                                                    // false.
                                                    gameObject.transform.position = toolsInteracting[i].transform.position + new Vector3(0, 0.5f, 0);
                                                    // Layer 15 is not 9, so player one's dip finish will
                                                    // call TenenteDone rather than Done unless Boom sets
                                                    // layer 9 first.
                                                    gameObject.layer = 15;
                                                    // The dip path acts only on stations whose
                                                    // isInSickMode is true.
                                                    toolsInteracting[i].GetComponent<Tools>().SikoMode();
                                                    // Clearing the parent detaches the weapon from
                                                    // hands, so it stays at the station instead of
                                                    // following the character.
                                                    weapon.transform.parent = null;
                                                    weapon.transform.position = toolsInteracting[i].GetComponent<Tools>().weaponPosition.position;
                                                    weapon = null;
                                                    gWeapon = null;
                                                    isGrabbing = false;
                                                    animator.SetBool("isGrabbing", false);
                                                }
                                                else
                                                {
                                                    // An ordinary step leaves the weapon at the
                                                    // station's weaponPosition, records it in
                                                    // weaponInIt, and sends the character away
                                                    // empty-handed. The weapon comes back through the
                                                    // take branch once the station's isReadyToGive is
                                                    // true.
                                                    manager.mainCanvas.characterOneImage.sprite = manager.mainCanvas.blank.sprite;
                                                    toolsInteracting[i].GetComponent<Tools>().SikoMode();
                                                    weapon.transform.parent = null;
                                                    weapon.transform.position = toolsInteracting[i].GetComponent<Tools>().weaponPosition.position;
                                                    toolsInteracting[i].GetComponent<Tools>().weaponInIt = weapon;
                                                    weapon = null;
                                                    gWeapon = null;
                                                    isGrabbing = false;
                                                    animator.SetBool("isGrabbing", false);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Take scans for the first station flagged isReadyToGive. The break below
                        // stops the scan after one station, so a press takes at most one weapon.
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            if (toolsInteracting[i].GetComponent<Tools>().isReadyToGive == true)
                            {
                                // The flag and weaponInIt are cleared before the weapon moves, so
                                // the same station cannot hand the weapon out twice.
                                toolsInteracting[i].GetComponent<Tools>().isReadyToGive = false;
                                weapon = toolsInteracting[i].GetComponent<Tools>().weaponInIt;
                                toolsInteracting[i].GetComponent<Tools>().weaponInIt = null;
                                // weaponInIt must be non-null whenever isReadyToGive is true,
                                // because its Weapon component is read without a check.
                                gWeapon = weapon.GetComponent<Weapon>();
                                // The weapon's own collider is switched off while it is carried.
                                // Weapon.ownCollider must be assigned.
                                gWeapon.ownCollider.enabled = false;
                                // The position is set before parenting, so the weapon sits exactly
                                // on hands and keeps a zero offset as it follows them.
                                weapon.transform.position = hands.position;
                                weapon.transform.parent = hands;

                                // Player one's HUD image becomes the sprite whose name equals the
                                // taken weapon's current step text. The lookup reads
                                // manager.characterOne.weapon, which is this weapon once Spawn has
                                // registered this character. If no name matches, the image keeps
                                // its sprite. The loop does not break, so with duplicate names the
                                // last match wins.
                                for (int t = 0; t < manager.mainCanvas.images.Length; t++)
                                {
                                    if (manager.characterOne.weapon.GetComponent<Weapon>().tollsToUse[manager.characterOne.weapon.GetComponent<Weapon>().arrayPosition].ToString() == manager.mainCanvas.images[t].name)
                                    {
                                        manager.mainCanvas.characterOneImage.sprite = manager.mainCanvas.images[t];
                                    }
                                }

                                // A taken weapon counts as grabbed, both for the animator and for
                                // the drop path.
                                isGrabbing = true;
                                animator.SetBool("isGrabbing", true);
                                break;
                            }
                        }
                    }
                }
            }
        }
        else if (playerId == 1)
        {
            // Player two's give and take mirrors player one's, with its joystick button and
            // characterTwo's HUD image.
            if (Input.GetKeyDown(KeyCode.Joystick2Button4))
            {
                // As for player one, this press needs at least one station in reach before it
                // either gives or takes.
                if (toolInteractingName.Count != 0)
                {
                    if (weapon != null)
                    {
                        // Player two's pre-check is the same: the current step must name a station
                        // in reach.
                        if (toolInteractingName.Contains(gWeapon.tollsToUse[gWeapon.arrayPosition].ToString()))
                        {
                            for (int i = 0; i < toolsInteracting.Count; i++)
                            {
                                if (toolsInteracting[i].GetComponent<Tools>().isReadyToGive == false)
                                {
                                    if (toolsInteracting[i].GetComponent<Tools>().weaponInIt == null)
                                    {
                                        if (gWeapon != null)
                                        {
                                            if (toolsInteracting[i].GetComponent<Tools>().toolList.ToString() == gWeapon.tollsToUse[gWeapon.arrayPosition].ToString())
                                            {
                                                // The same three-way split by step position applies.
                                                // With length 2, arrayPosition 1 delivers and 0
                                                // locks the character on the station.
                                                if (gWeapon.arrayPosition == gWeapon.tollsToUse.Length - 1)
                                                {
                                                    manager.mainCanvas.characterTwoImage.sprite = manager.mainCanvas.blank.sprite;
                                                    toolsInteracting[i].GetComponent<Tools>().weaponInIt = weapon;
                                                    toolsInteracting[i].GetComponent<Tools>().Points();
                                                    Instantiate(deliveryVFX, gameObject.transform.position, Quaternion.identity);
                                                    Destroy(weapon);
                                                    weapon = null;
                                                    gWeapon = null;
                                                    isGrabbing = false;
                                                    animator.SetBool("isGrabbing", false);
                                                }
                                                else if (gWeapon.arrayPosition == gWeapon.tollsToUse.Length - 2)
                                                {
                                                    manager.mainCanvas.characterTwoImage.sprite = manager.mainCanvas.blank.sprite;
                                                    canMove = false;
                                                    blockGrab = true;
                                                    toolsInteracting[i].GetComponent<Tools>().weaponInIt = weapon;
                                                    inDummy = true;
                                                    gameObject.transform.position = toolsInteracting[i].transform.position + new Vector3(0, 0.5f, 0);
                                                    // Both players use layer 15 here, but player two's
                                                    // dip finish compares against 13, the layer Boom
                                                    // gives player two. A dummy finish for player two
                                                    // therefore calls TenenteDoneTwo.
                                                    gameObject.layer = 15;
                                                    toolsInteracting[i].GetComponent<Tools>().SikoMode();
                                                    weapon.transform.parent = null;
                                                    weapon.transform.position = toolsInteracting[i].GetComponent<Tools>().weaponPosition.position;
                                                    weapon = null;
                                                    gWeapon = null;
                                                    isGrabbing = false;
                                                    animator.SetBool("isGrabbing", false);
                                                }
                                                else
                                                {
                                                    manager.mainCanvas.characterTwoImage.sprite = manager.mainCanvas.blank.sprite;
                                                    toolsInteracting[i].GetComponent<Tools>().SikoMode();
                                                    weapon.transform.parent = null;
                                                    weapon.transform.position = toolsInteracting[i].GetComponent<Tools>().weaponPosition.position;
                                                    toolsInteracting[i].GetComponent<Tools>().weaponInIt = weapon;
                                                    weapon = null;
                                                    gWeapon = null;
                                                    isGrabbing = false;
                                                    animator.SetBool("isGrabbing", false);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Player two takes from the first ready station in reach, and the break
                        // limits each press to one station.
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            if (toolsInteracting[i].GetComponent<Tools>().isReadyToGive == true)
                            {
                                toolsInteracting[i].GetComponent<Tools>().isReadyToGive = false;
                                weapon = toolsInteracting[i].GetComponent<Tools>().weaponInIt;
                                toolsInteracting[i].GetComponent<Tools>().weaponInIt = null;
                                gWeapon = weapon.GetComponent<Weapon>();
                                gWeapon.ownCollider.enabled = false;
                                weapon.transform.position = hands.position;
                                weapon.transform.parent = hands;

                                for (int t = 0; t < manager.mainCanvas.images.Length; t++)
                                {
                                    // This reads manager.characterTwo, which Spawn sets to this
                                    // character only when Manager.playerNumber is 2. In one-player
                                    // mode characterTwo is not set by this class.
                                    if (manager.characterTwo.weapon.GetComponent<Weapon>().tollsToUse[manager.characterTwo.weapon.GetComponent<Weapon>().arrayPosition].ToString() == manager.mainCanvas.images[t].name)
                                    {
                                        manager.mainCanvas.characterTwoImage.sprite = manager.mainCanvas.images[t];
                                    }
                                }

                                isGrabbing = true;
                                animator.SetBool("isGrabbing", true);
                                break;
                            }
                        }
                    }
                }
            }
        }
        //Dip
        if (playerId == 0)
        {
            // Player one dips with F, C, U or K, or with the first joystick's buttons 0 to 3. The
            // chain is else-if, so when several of these go down in one frame only the first
            // listed is handled: F, then C, then U, then K.
            if (Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                // A dip needs a station in reach and empty hands, so a carried weapon (weapon not
                // null) blocks it.
                if (toolInteractingName.Count != 0)
                {
                    if (weapon == null)
                    {
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            // Only stations in pressing mode whose keybind string equals the
                            // pressed key count the press. Several such stations in reach each
                            // count the same press.
                            if (toolsInteracting[i].GetComponent<Tools>().isInSickMode == true)
                            {
                                if (toolsInteracting[i].GetComponent<Tools>().keybind == "F")
                                {
                                    // timeToPress counts the presses left. Starting at 3, presses
                                    // leave 2, 1 and 0, and the third press passes the below-1
                                    // test and finishes the station.
                                    toolsInteracting[i].GetComponent<Tools>().timeToPress--;
                                    // When locked on the station (inDummy), each press spawns the
                                    // station's bulletType at the station's position. Otherwise it
                                    // spawns every interactionVFXs prefab whose name equals the
                                    // station's toolList text, at weaponPosition.
                                    if (inDummy == true)
                                    {
                                        Instantiate(toolsInteracting[i].GetComponent<Tools>().bulletType, toolsInteracting[i].transform.position, Quaternion.identity);
                                    }
                                    else
                                    {
                                        for (int z = 0; z < interactionVFXs.Length; z++)
                                        {
                                            if (interactionVFXs[z].name == toolsInteracting[i].GetComponent<Tools>().toolList.ToString())
                                            {
                                                Instantiate(interactionVFXs[z], toolsInteracting[i].GetComponent<Tools>().weaponPosition.position, Quaternion.identity);
                                            }
                                        }
                                    }
                                    // The test is below 1, not equal to 0, so a station that
                                    // starts at 0 or lower finishes on the first press. Later
                                    // presses finish it again while its isInSickMode stays true.
                                    if (toolsInteracting[i].GetComponent<Tools>().timeToPress < 1)
                                    {
                                        // Finishing releases everything the second-to-last
                                        // hand-over locked: inDummy, blockGrab and canMove return
                                        // to their free values. The guarded assignments behave the
                                        // same as plain ones.
                                        inDummy = false;
                                        if (blockGrab == true)
                                        {
                                            blockGrab = false;
                                        }
                                        if (canMove == false)
                                        {
                                            canMove = true;
                                        }

                                        // The layer picks the finish call. Layer 9, which Boom
                                        // gives player one, calls Done; any other layer, including
                                        // 15 from the dummy hand-over, calls TenenteDone. Nothing
                                        // here resets layer 15.
                                        if (gameObject.layer != 9)
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().TenenteDone();
                                        }
                                        else
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().Done();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.Joystick1Button1))
            {
                // The C branch repeats the F branch with only the keybind string changed. It is
                // reached only when F or button 0 did not go down this frame.
                if (toolInteractingName.Count != 0)
                {
                    if (weapon == null)
                    {
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            if (toolsInteracting[i].GetComponent<Tools>().isInSickMode == true)
                            {
                                if (toolsInteracting[i].GetComponent<Tools>().keybind == "C")
                                {
                                    toolsInteracting[i].GetComponent<Tools>().timeToPress--;
                                    if (inDummy == true)
                                    {
                                        Instantiate(toolsInteracting[i].GetComponent<Tools>().bulletType, toolsInteracting[i].transform.position, Quaternion.identity);
                                    }
                                    else
                                    {
                                        for (int z = 0; z < interactionVFXs.Length; z++)
                                        {
                                            if (interactionVFXs[z].name == toolsInteracting[i].GetComponent<Tools>().toolList.ToString())
                                            {
                                                Instantiate(interactionVFXs[z], toolsInteracting[i].GetComponent<Tools>().weaponPosition.position, Quaternion.identity);
                                            }
                                        }
                                    }
                                    if (toolsInteracting[i].GetComponent<Tools>().timeToPress < 1)
                                    {
                                        inDummy = false;
                                        if (blockGrab == true)
                                        {
                                            blockGrab = false;
                                        }
                                        if(canMove == false)
                                        {
                                            canMove = true;
                                        }

                                        if (gameObject.layer != 9)
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().TenenteDone();
                                        }
                                        else
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().Done();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.U) || Input.GetKeyDown(KeyCode.Joystick1Button2))
            {
                if (toolInteractingName.Count != 0)
                {
                    if (weapon == null)
                    {
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            if (toolsInteracting[i].GetComponent<Tools>().isInSickMode == true)
                            {
                                // Keybind comparison uses exact, case-sensitive text, so a station
                                // whose keybind is not exactly "U" never counts this press.
                                if (toolsInteracting[i].GetComponent<Tools>().keybind == "U")
                                {
                                    toolsInteracting[i].GetComponent<Tools>().timeToPress--;
                                    if (inDummy == true)
                                    {
                                        Instantiate(toolsInteracting[i].GetComponent<Tools>().bulletType, toolsInteracting[i].transform.position, Quaternion.identity);
                                    }
                                    else
                                    {
                                        for (int z = 0; z < interactionVFXs.Length; z++)
                                        {
                                            if (interactionVFXs[z].name == toolsInteracting[i].GetComponent<Tools>().toolList.ToString())
                                            {
                                                Instantiate(interactionVFXs[z], toolsInteracting[i].GetComponent<Tools>().weaponPosition.position, Quaternion.identity);
                                            }
                                        }
                                    }
                                    if (toolsInteracting[i].GetComponent<Tools>().timeToPress < 1)
                                    {
                                        inDummy = false;
                                        if (blockGrab == true)
                                        {
                                            blockGrab = false;
                                        }
                                        if (canMove == false)
                                        {
                                            canMove = true;
                                        }

                                        if (gameObject.layer != 9)
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().TenenteDone();
                                        }
                                        else
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().Done();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.K) || Input.GetKeyDown(KeyCode.Joystick1Button3))
            {
                if (toolInteractingName.Count != 0)
                {
                    if (weapon == null)
                    {
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            if (toolsInteracting[i].GetComponent<Tools>().isInSickMode == true)
                            {
                                // K is last in the chain, so it is ignored in any frame where F, C
                                // or U also went down.
                                if (toolsInteracting[i].GetComponent<Tools>().keybind == "K")
                                {
                                    toolsInteracting[i].GetComponent<Tools>().timeToPress--;
                                    if (inDummy == true)
                                    {
                                        Instantiate(toolsInteracting[i].GetComponent<Tools>().bulletType, toolsInteracting[i].transform.position, Quaternion.identity);
                                    }
                                    else
                                    {
                                        for (int z = 0; z < interactionVFXs.Length; z++)
                                        {
                                            if (interactionVFXs[z].name == toolsInteracting[i].GetComponent<Tools>().toolList.ToString())
                                            {
                                                Instantiate(interactionVFXs[z], toolsInteracting[i].GetComponent<Tools>().weaponPosition.position, Quaternion.identity);
                                            }
                                        }
                                    }
                                    if (toolsInteracting[i].GetComponent<Tools>().timeToPress < 1)
                                    {
                                        inDummy = false;
                                        if (blockGrab == true)
                                        {
                                            blockGrab = false;
                                        }
                                        if (canMove == false)
                                        {
                                            canMove = true;
                                        }

                                        if (gameObject.layer != 9)
                                        {
                                            // Reaching TenenteDone instead of Done depends only on
                                            // the current layer, not on whether this station was
                                            // the dummy one.
                                            toolsInteracting[i].GetComponent<Tools>().TenenteDone();
                                        }
                                        else
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().Done();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (playerId == 1)
        {
            // Player two dips with the second joystick's buttons 0 to 3. These stand for the same
            // keybind strings F, C, U and K that player one's keys use, so stations need no
            // separate binding per player.
            if (Input.GetKeyDown(KeyCode.Joystick2Button0))
            {
                if (toolInteractingName.Count != 0)
                {
                    if(weapon == null)
                    {
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            if (toolsInteracting[i].GetComponent<Tools>().isInSickMode == true)
                            {
                                if (toolsInteracting[i].GetComponent<Tools>().keybind == "F")
                                {
                                    toolsInteracting[i].GetComponent<Tools>().timeToPress--;
                                    if (inDummy == true)
                                    {
                                        Instantiate(toolsInteracting[i].GetComponent<Tools>().bulletType, toolsInteracting[i].transform.position, Quaternion.identity);
                                    }
                                    else
                                    {
                                        for (int z = 0; z < interactionVFXs.Length; z++)
                                        {
                                            if (interactionVFXs[z].name == toolsInteracting[i].GetComponent<Tools>().toolList.ToString())
                                            {
                                                Instantiate(interactionVFXs[z], toolsInteracting[i].GetComponent<Tools>().weaponPosition.position, Quaternion.identity);
                                            }
                                        }
                                    }
                                    if (toolsInteracting[i].GetComponent<Tools>().timeToPress < 1)
                                    {
                                        inDummy = false;
                                        if (blockGrab == true)
                                        {
                                            blockGrab = false;
                                        }
                                        if (canMove == false)
                                        {
                                            canMove = true;
                                        }

                                        // Player two compares against 13, the layer Boom gives
                                        // player two, and on a mismatch calls TenenteDoneTwo
                                        // instead of TenenteDone. Done is shared by both players.
                                        if (gameObject.layer != 13)
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().TenenteDoneTwo();
                                        }
                                        else
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().Done();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.Joystick2Button1))
            {
                if (toolInteractingName.Count != 0)
                {
                    if (weapon == null)
                    {
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            if (toolsInteracting[i].GetComponent<Tools>().isInSickMode == true)
                            {
                                if (toolsInteracting[i].GetComponent<Tools>().keybind == "C")
                                {
                                    toolsInteracting[i].GetComponent<Tools>().timeToPress--;
                                    if (inDummy == true)
                                    {
                                        Instantiate(toolsInteracting[i].GetComponent<Tools>().bulletType, toolsInteracting[i].transform.position, Quaternion.identity);
                                    }
                                    else
                                    {
                                        for (int z = 0; z < interactionVFXs.Length; z++)
                                        {
                                            if (interactionVFXs[z].name == toolsInteracting[i].GetComponent<Tools>().toolList.ToString())
                                            {
                                                Instantiate(interactionVFXs[z], toolsInteracting[i].GetComponent<Tools>().weaponPosition.position, Quaternion.identity);
                                            }
                                        }
                                    }
                                    if (toolsInteracting[i].GetComponent<Tools>().timeToPress < 1)
                                    {
                                        inDummy = false;
                                        if (blockGrab == true)
                                        {
                                            blockGrab = false;
                                        }
                                        if (canMove == false)
                                        {
                                            canMove = true;
                                        }

                                        // Player two's C button finishes stations the same way as
                                        // its F button, with the layer-13 test.
                                        if (gameObject.layer != 13)
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().TenenteDoneTwo();
                                        }
                                        else
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().Done();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.Joystick2Button2))
            {
                if (toolInteractingName.Count != 0)
                {
                    if (weapon == null)
                    {
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            if (toolsInteracting[i].GetComponent<Tools>().isInSickMode == true)
                            {
                                if (toolsInteracting[i].GetComponent<Tools>().keybind == "U")
                                {
                                    toolsInteracting[i].GetComponent<Tools>().timeToPress--;
                                    if (inDummy == true)
                                    {
                                        Instantiate(toolsInteracting[i].GetComponent<Tools>().bulletType, toolsInteracting[i].transform.position, Quaternion.identity);
                                    }
                                    else
                                    {
                                        for (int z = 0; z < interactionVFXs.Length; z++)
                                        {
                                            if (interactionVFXs[z].name == toolsInteracting[i].GetComponent<Tools>().toolList.ToString())
                                            {
                                                Instantiate(interactionVFXs[z], toolsInteracting[i].GetComponent<Tools>().weaponPosition.position, Quaternion.identity);
                                            }
                                        }
                                    }
                                    if (toolsInteracting[i].GetComponent<Tools>().timeToPress < 1)
                                    {
                                        inDummy = false;
                                        if (blockGrab == true)
                                        {
                                            blockGrab = false;
                                        }
                                        if (canMove == false)
                                        {
                                            canMove = true;
                                        }

                                        // As in the other player-two branches, only layer 13 leads
                                        // to Done.
                                        if (gameObject.layer != 13)
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().TenenteDoneTwo();
                                        }
                                        else
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().Done();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.Joystick2Button3))
            {
                if (toolInteractingName.Count != 0)
                {
                    if (weapon == null)
                    {
                        for (int i = 0; i < toolsInteracting.Count; i++)
                        {
                            if (toolsInteracting[i].GetComponent<Tools>().isInSickMode == true)
                            {
                                if (toolsInteracting[i].GetComponent<Tools>().keybind == "K")
                                {
                                    toolsInteracting[i].GetComponent<Tools>().timeToPress--;
                                    if (inDummy == true)
                                    {
                                        Instantiate(toolsInteracting[i].GetComponent<Tools>().bulletType, toolsInteracting[i].transform.position, Quaternion.identity);
                                    }
                                    else
                                    {
                                        for (int z = 0; z < interactionVFXs.Length; z++)
                                        {
                                            if (interactionVFXs[z].name == toolsInteracting[i].GetComponent<Tools>().toolList.ToString())
                                            {
                                                Instantiate(interactionVFXs[z], toolsInteracting[i].GetComponent<Tools>().weaponPosition.position, Quaternion.identity);
                                            }
                                        }
                                    }
                                    if (toolsInteracting[i].GetComponent<Tools>().timeToPress < 1)
                                    {
                                        inDummy = false;
                                        if (blockGrab == true)
                                        {
                                            blockGrab = false;
                                        }
                                        if (canMove == false)
                                        {
                                            canMove = true;
                                        }

                                        // The K button is the last in player two's else-if chain
                                        // as well.
                                        if (gameObject.layer != 13)
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().TenenteDoneTwo();
                                        }
                                        else
                                        {
                                            toolsInteracting[i].GetComponent<Tools>().Done();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        
        // The animator flag is rewritten from the field every frame, so changes to isGrabbing made
        // by any path, including other components, reach the animator.
        if (isGrabbing == true)
        {
            animator.SetBool("isGrabbing", true);
        }
        else
        {
            animator.SetBool("isGrabbing", false);
        }

        // In dummy mode, the animator's weapon-type flag is set from the weaponType of the weapon
        // sitting in each overlapping station, which a "SwordRusty(Clone)" copy keeps.
        if (inDummy == true)
        {
            // The loop runs up to toolInteractingName.Count but indexes toolsInteracting; the
            // trigger callbacks keep both lists the same length. Flags are only set true here. A
            // weapon of an unlisted type sets none, and flags stay set until inDummy turns false.
            for (int t = 0; t < toolInteractingName.Count; t++)
            {
                // Stations without a weapon are skipped, so any occupied station in reach, not
                // only the one the character stands on, can raise a flag.
                if (toolsInteracting[t].GetComponent<Tools>().weaponInIt != null)
                {
                    // weaponType is compared by its text, and two types map to each flag. For
                    // example, both SwordRusty and SwordBroken set isSword, and a weapon in
                    // another station can add a second flag.
                    if (toolsInteracting[t].GetComponent<Tools>().weaponInIt.GetComponent<Weapon>().weaponType.ToString() == "SwordRusty")
                    {
                        animator.SetBool("isSword", true);
                    }
                    else if (toolsInteracting[t].GetComponent<Tools>().weaponInIt.GetComponent<Weapon>().weaponType.ToString() == "SwordBroken")
                    {
                        animator.SetBool("isSword", true);
                    }
                    else if (toolsInteracting[t].GetComponent<Tools>().weaponInIt.GetComponent<Weapon>().weaponType.ToString() == "MagicStaffBrokenHandle")
                    {
                        animator.SetBool("isStaff", true);
                    }
                    else if (toolsInteracting[t].GetComponent<Tools>().weaponInIt.GetComponent<Weapon>().weaponType.ToString() == "MagicStaffBrokenCrystal")
                    {
                        animator.SetBool("isStaff", true);
                    }
                    else if (toolsInteracting[t].GetComponent<Tools>().weaponInIt.GetComponent<Weapon>().weaponType.ToString() == "MagicOrbLow")
                    {
                        animator.SetBool("isOrb", true);
                    }
                    else if (toolsInteracting[t].GetComponent<Tools>().weaponInIt.GetComponent<Weapon>().weaponType.ToString() == "MagicOrbBroken")
                    {
                        animator.SetBool("isOrb", true);
                    }
                    else if (toolsInteracting[t].GetComponent<Tools>().weaponInIt.GetComponent<Weapon>().weaponType.ToString() == "GatlingBroken")
                    {
                        animator.SetBool("isGatling", true);
                    }
                    else if (toolsInteracting[t].GetComponent<Tools>().weaponInIt.GetComponent<Weapon>().weaponType.ToString() == "BlunderbussBrokenHandle")
                    {
                        animator.SetBool("isBlunder", true);
                    }
                    else if (toolsInteracting[t].GetComponent<Tools>().weaponInIt.GetComponent<Weapon>().weaponType.ToString() == "BlunderbussBrokenBarrel")
                    {
                        animator.SetBool("isBlunder", true);
                    }
                }
            }
        }
        else
        {
            // Outside dummy mode every weapon-type flag is cleared each frame. This is how flags
            // raised during dummy mode are dropped once the finish press clears inDummy.
            animator.SetBool("isSword", false);
            animator.SetBool("isStaff", false);
            animator.SetBool("isOrb", false);
            animator.SetBool("isGatling", false);
            animator.SetBool("isBlunder", false);
        }
    }

    /// <summary>
    /// Entering a trigger records a station in reach, and touching lava kills the character.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Every Tool-tagged collider must have a Tools component, because its toolList is read
        // without a check.
        if (other.tag == "Tool")
        {
            toolsInteracting.Add(other.gameObject);
            toolInteractingName.Add(other.GetComponent<Tools>().toolList.ToString());
        }

        // Lava drops any held weapon, asks the Manager to start the matching respawn coroutine,
        // and destroys this character. The branch is chosen by tag.
        if (other.tag == "Lava")
        {
            if (gameObject.tag == "Player")
            {
                // The tag is cleared first. Destroy takes effect only at the end of the frame, and
                // with the tag gone a second lava contact in the same step matches neither branch,
                // so only one respawn starts.
                gameObject.tag = "Untagged";
                // This reads the registered characterOne rather than this object. The two are the
                // same once Spawn has run, but a contact in the first 0.1 s reads whatever the
                // Manager held before.
                if(manager.characterOne.isGrabbing == true)
                {
                    gWeapon.UnChild();
                    isGrabbing = false;
                }
                // The coroutine is started on the Manager, so it keeps running after this
                // character is destroyed. A coroutine started on this object would stop with it.
                manager.StartCoroutine("Respawn");
                Destroy(gameObject);
            }
            // This is a separate if, but the tag was already changed to Untagged above, so a
            // Player-tagged character never reaches this branch.
            if (gameObject.tag == "PlayerTwo")
            {
                gameObject.tag = "Untagged";
                if(manager.characterTwo.isGrabbing == true)
                {
                    gWeapon.UnChildTwo();
                    isGrabbing = false;
                    animator.SetBool("isGrabbing", false);
                }
                manager.StartCoroutine("RespawnTwo");
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Public death entry for other components. It runs the same drop, respawn and destroy sequence
    /// as lava, chosen by tag. A character already Untagged by lava does nothing here.
    /// </summary>
    public void DieFromBullet()
    {
        if (gameObject.tag == "Player")
        {
            if (manager.characterOne.isGrabbing == true)
            {
                gWeapon.UnChild();
                isGrabbing = false;
                animator.SetBool("isGrabbing", false);
            }
            manager.StartCoroutine("Respawn");
            Destroy(gameObject);
        }
        else if (gameObject.tag == "PlayerTwo")
        {
            if (manager.characterTwo.isGrabbing == true)
            {
                gWeapon.UnChildTwo();
                isGrabbing = false;
                animator.SetBool("isGrabbing", false);
            }
            // RespawnTwo is the second player's respawn coroutine on the Manager. The tag alone
            // chooses it, whatever playerId says.
            manager.StartCoroutine("RespawnTwo");
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Leaving a station's trigger removes it from both lists. Its toolList text must be unchanged
    /// since entry, or Remove would miss the name and the two lists would differ in length.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Tool")
        {
            toolsInteracting.Remove(other.gameObject);
            toolInteractingName.Remove(other.GetComponent<Tools>().toolList.ToString());
        }
    }

    /// <summary>
    /// Movement runs on the physics step with raw axes. These read -1, 0 or 1 for keys and can be
    /// fractional for sticks, since there is no smoothing.
    /// </summary>
    void FixedUpdate()
    {
        // Locked characters skip all of this, including the animator updates, so isMoving, VelX
        // and VelY keep their last values while the character is locked.
        if (canMove == true)
        {
            if (playerId == 0)
            {
                // Player one reads the project's Horizontal and Vertical input axes, and player
                // two reads HorizontalTwo and VerticalTwo.
                float horizontalMove = Input.GetAxisRaw("Horizontal");
                float verticalMove = Input.GetAxisRaw("Vertical");

                if (horizontalMove != 0 || verticalMove != 0)
                {
                    animator.SetBool("isMoving", true);
                }
                else
                {
                    animator.SetBool("isMoving", false);
                }

                // VelX and VelY receive the raw axis values before normalizing, so the animator
                // sees partial stick tilts.
                animator.SetFloat("VelX", horizontalMove);
                animator.SetFloat("VelY", verticalMove);

                // Normalizing keeps diagonal movement from being faster: input (1, 1) becomes
                // about (0.707, 0, 0.707), length 1. A half-pushed stick at (0.5, 0) becomes (1,
                // 0), so any non-zero tilt moves at full speed, and zero input stays zero.
                Vector3 moveDirection = new Vector3(horizontalMove, 0, verticalMove).normalized;

                // Transform.Translate without a Space argument moves along the character's local
                // axes. It moves the transform directly rather than through a Rigidbody.
                transform.Translate(moveDirection * speed * Time.fixedDeltaTime);
            }
            else if (playerId == 1)
            {
                float horizontalMove = Input.GetAxisRaw("HorizontalTwo");
                float verticalMove = Input.GetAxisRaw("VerticalTwo");

                if (horizontalMove != 0 || verticalMove != 0)
                {
                    animator.SetBool("isMoving", true);
                }
                else
                {
                    animator.SetBool("isMoving", false);
                }

                animator.SetFloat("VelX", horizontalMove);
                animator.SetFloat("VelY", verticalMove);

                Vector3 moveDirection = new Vector3(horizontalMove, 0, verticalMove).normalized;

                transform.Translate(moveDirection * speed * Time.fixedDeltaTime);
            }
        }
    }

    /// <summary>
    /// Registers this character with the Manager after a 0.1 s delay. With playerNumber 1 it
    /// becomes characterOne whatever its playerId. With playerNumber 2 it becomes characterOne or
    /// characterTwo according to playerId, and any other value registers nothing. Until then, the
    /// Manager's fields keep their previous values.
    /// </summary>
    IEnumerator Spawn()
    {
        yield return new WaitForSeconds(0.1f);
        if (manager.playerNumber == 1)
        {
            manager.characterOne = this;
        }
        else if (manager.playerNumber == 2)
        {
            if (playerId == 0)
            {
                manager.characterOne = this;
            }
            else if (playerId == 1)
            {
                manager.characterTwo = this;
            }
        }
    }

    /// <summary>
    /// Public entry that moves every ready weapon from the stations in reach into the hands, then
    /// sets the layer: 9 for player one, 13 for player two. Unlike the take press, this loop has no
    /// break, so with two ready stations both hand over and weapon ends holding the second.
    /// </summary>
    public void Boom()
    {
        if (playerId == 0)
        {
            for (int t = 0; t < toolsInteracting.Count; t++)
            {
                if (toolsInteracting[t].GetComponent<Tools>().isReadyToGive == true)
                {
                    toolsInteracting[t].GetComponent<Tools>().isReadyToGive = false;
                    weapon = toolsInteracting[t].GetComponent<Tools>().weaponInIt;
                    toolsInteracting[t].GetComponent<Tools>().weaponInIt = null;
                    gWeapon = weapon.GetComponent<Weapon>();
                    gWeapon.ownCollider.enabled = false;
                    for (int i = 0; i < manager.mainCanvas.images.Length; i++)
                    {
                        // The sprite lookup reads characterOne's weapon, which is the weapon just
                        // assigned above once Spawn has registered this character.
                        if (manager.characterOne.weapon.GetComponent<Weapon>().tollsToUse[manager.characterOne.weapon.GetComponent<Weapon>().arrayPosition].ToString() == manager.mainCanvas.images[i].name)
                        {
                            manager.mainCanvas.characterOneImage.sprite = manager.mainCanvas.images[i];
                        }
                    }
                    // Position before parent, as in the take press, so the weapon lands exactly on
                    // hands.
                    weapon.transform.position = hands.position;
                    weapon.transform.parent = hands;

                    isGrabbing = true;
                    animator.SetBool("isGrabbing", true);
                }
            }
            // The layer is set even when no station was ready. From then on, player one's dip
            // finish calls Done rather than TenenteDone.
            gameObject.layer = 9;
        }
        else if (playerId == 1)
        {
            for (int t = 0; t < toolsInteracting.Count; t++)
            {
                if (toolsInteracting[t].GetComponent<Tools>().isReadyToGive == true)
                {
                    toolsInteracting[t].GetComponent<Tools>().isReadyToGive = false;
                    weapon = toolsInteracting[t].GetComponent<Tools>().weaponInIt;
                    toolsInteracting[t].GetComponent<Tools>().weaponInIt = null;
                    gWeapon = weapon.GetComponent<Weapon>();
                    gWeapon.ownCollider.enabled = false;
                    for (int i = 0; i < manager.mainCanvas.images.Length; i++)
                    {
                        // Player two's HUD image is set from characterTwo's weapon, so this
                        // depends on Spawn having registered it in two-player mode.
                        if (manager.characterTwo.weapon.GetComponent<Weapon>().tollsToUse[manager.characterTwo.weapon.GetComponent<Weapon>().arrayPosition].ToString() == manager.mainCanvas.images[i].name)
                        {
                            manager.mainCanvas.characterTwoImage.sprite = manager.mainCanvas.images[i];
                        }
                    }
                    weapon.transform.position = hands.position;
                    weapon.transform.parent = hands;

                    isGrabbing = true;
                    animator.SetBool("isGrabbing", true);
                }
            }
            // 13 is the value that player two's dip finish compares against when choosing Done
            // over TenenteDoneTwo.
            gameObject.layer = 13;
        }

    }
}
