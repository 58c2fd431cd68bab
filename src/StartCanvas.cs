/*
 * Handles start-menu input. From the main menu, S or button 2 opens player-count selection, C or
 * button 1 opens credits, and E or button 3 quits. Escape or button 0 closes credits. Once
 * selection is open, R or button 5 starts Level with two players and L or button 4 with one,
 * setting the Manager flags so it finds the level objects after loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartCanvas : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject selectType;
    public GameObject creditScene;

    public bool creditSceneIsActive;
    public bool selectLevelIsActive;

    Manager manager;

    // Start is called before the first frame update
    void Start()
    {
        manager = Manager.instance;

        selectType.SetActive(false);
        creditScene.SetActive(false);
        creditSceneIsActive = false;
        // Makes the Manager switch to the main theme once StartingScene is active, including on
        // returns from GameOver.
        manager.isStartingScene = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Menu keys are ignored while credits are shown, so credits must be closed first.
        if(creditSceneIsActive == false)
        {
            if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.Joystick1Button2))
            {
                selectLevelIsActive = true;
                mainMenu.SetActive(false);
                selectType.SetActive(true);
            }

            if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.Joystick1Button1))
            {
                mainMenu.SetActive(false);
                creditScene.SetActive(true);
                creditSceneIsActive = true;
            }

            if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Joystick1Button3))
            {
                Application.Quit();               
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            if(creditSceneIsActive == true)
            {
                creditSceneIsActive = false;
                creditScene.SetActive(false);
                mainMenu.SetActive(true);
            }
        }

        // Checked every frame whatever the credits state: once selection has opened, the
        // player-count keys stay live.
        if (selectLevelIsActive)
        {
            if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Joystick1Button5))
            {
                manager.playerNumber = 2;
                manager.isLevel = true;
                // Cleared so that only isLevel is pending for the Manager's Update.
                manager.isStartingScene = false;
                SceneManager.LoadScene("Level");
            }

            if (Input.GetKeyDown(KeyCode.L) || Input.GetKeyDown(KeyCode.Joystick1Button4))
            {
                manager.playerNumber = 1;
                manager.isLevel = true;
                manager.isStartingScene = false;
                SceneManager.LoadScene("Level");
            }
        }
    }
}
