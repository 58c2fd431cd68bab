/*
 * Sets each player's HUD image to the next tool their held weapon needs, or to the blank sprite
 * when they hold nothing. A sprite matches when its name equals the tool's enum name.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCanvas : MonoBehaviour
{
    public Manager manager;

    public Image characterOneImage;
    public Image characterTwoImage;

    public Sprite[] images;

    public Image blank;

    // Start is called before the first frame update
    void Start()
    {
        manager = Manager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Reads the held Weapon's tollsToUse entry at arrayPosition and turns it into its name with
    /// ToString. With no matching sprite the image keeps its old sprite, and with duplicate names
    /// the last match wins.
    /// </summary>
    public void checkPlayerOne()
    {
        if (manager.characterOne.weapon != null)
        {
            for (int x = 0; x < images.Length; x++)
            {
                if (manager.characterOne.weapon.GetComponent<Weapon>().tollsToUse[manager.characterOne.weapon.GetComponent<Weapon>().arrayPosition].ToString() == images[x].name)
                {
                    characterOneImage.sprite = images[x];
                }
            }
        }
        else
        {
            characterOneImage.sprite = blank.sprite;
        }
    }

    /// <summary>
    /// Same lookup as checkPlayerOne, for character two and its image.
    /// </summary>
    public void checkPlayerTwo()
    {
        if (manager.characterTwo.weapon != null)
        {
            for (int x = 0; x < images.Length; x++)
            {
                if (manager.characterTwo.weapon.GetComponent<Weapon>().tollsToUse[manager.characterTwo.weapon.GetComponent<Weapon>().arrayPosition].ToString() == images[x].name)
                {
                    characterTwoImage.sprite = images[x];
                }
            }
        }
        else
        {
            characterTwoImage.sprite = blank.sprite;
        }
    }
}
