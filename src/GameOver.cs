/*
 * Displays the final score held by the persistent Manager, shows only the panel matching its
 * player count, and reloads the start scene on R or joystick button 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    Manager manager;

    public GameObject One;
    public GameObject Two;

    public Text score;


    // Start is called before the first frame update
    void Start()
    {
        manager = Manager.instance;
        if (manager.playerNumber == 1)
        {
            Two.SetActive(false);
        }
        else
        {
            One.SetActive(false);
        }
        score.text = manager.score.ToString();
        // The score is reset only after it has been copied into the text, so the next run starts
        // from zero.
        manager.score = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            manager.GetComponent<AudioSource>().Play();
            SceneManager.LoadScene("StartingScene");
        }
    }


}
