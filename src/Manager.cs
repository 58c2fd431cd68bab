/*
 * Persistent singleton holding state shared across scenes: score, player count, configured health,
 * character prefabs and live characters, and references to the level's canvas and SceneManagere.
 * Other scripts set isLevel, isGameOver or isStartingScene just before loading a scene. Update
 * waits until that scene is active, then either looks up the level objects or swaps the music
 * clip, and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour
{
    public int score;

    public float health;
    public float respawnTime;

    public CharacterController characterOneSpawnable;
    public CharacterController characterTwoSpawnable;

    public CharacterController characterOne;
    public CharacterController characterTwo;

    public int playerNumber;

    public GameObject spawnPointOne;
    public GameObject spawnPointTwo;

    public MainCanvas mainCanvas;

    public SceneManagere sM;

    public bool isLevel;
    public bool isGameOver;
    public bool isStartingScene;

    public AudioClip gameOverClip;
    public AudioClip mainTheme;

    /// <summary>
    /// Set by the first Manager to wake, and read by other scripts through Manager.instance.
    /// </summary>
    public static Manager instance;

    void Awake()
    {
        // A Manager in a reloaded scene finds instance already set and destroys itself, so only
        // the first one survives and keeps its score and settings.
        if(instance == null)
        {
            instance = this;
        }

        else
        {
            Destroy(gameObject);
            return;
        }

        // Keeps this Manager, with its AudioSource, alive across scene loads.
        DontDestroyOnLoad(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        isLevel = false;
        isGameOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The else-if chain handles at most one flag per frame. Each flag stays set until the
        // active scene's name matches, so the check repeats until the loaded scene is active.
        if(isLevel == true)
        {
            if(SceneManager.GetActiveScene().name == "Level")
            {
                isLevel = false;
                // Both objects are found by their exact names, once per level load. Renaming
                // either object in the scene breaks the lookup.
                mainCanvas = GameObject.Find("CanvasCAZZO").GetComponent<MainCanvas>();
                sM = GameObject.Find("SceneManagere").GetComponent<SceneManagere>();
            }
        }

        else if (isGameOver == true)
        {
            if(SceneManager.GetActiveScene().name == "GameOver")
            {
                isGameOver = false;

                // The music is stopped before the clip is swapped, then played again from the
                // start of the new clip.
                this.gameObject.GetComponent<AudioSource>().Stop();
                this.gameObject.GetComponent<AudioSource>().clip = gameOverClip;
                this.gameObject.GetComponent<AudioSource>().Play();
            }
        }

        else if(isStartingScene == true)
        {
            if(SceneManager.GetActiveScene().name == "StartingScene")
            {
                isStartingScene = false;
                this.gameObject.GetComponent<AudioSource>().Stop();
                this.gameObject.GetComponent<AudioSource>().clip = mainTheme;
                this.gameObject.GetComponent<AudioSource>().Play();
            }
        }
    }



    /// <summary>
    /// Waits respawnTime seconds, then spawns a new character one at spawn point one's
    /// SpawnPlayer.spawnPoint position.
    /// </summary>
    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(respawnTime);
        Instantiate(characterOneSpawnable, spawnPointOne.GetComponent<SpawnPlayer>().spawnPoint.transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Same as Respawn, for character two at spawn point two.
    /// </summary>
    IEnumerator RespawnTwo()
    {
        yield return new WaitForSeconds(respawnTime);
        Instantiate(characterTwoSpawnable, spawnPointTwo.GetComponent<SpawnPlayer>().spawnPoint.transform.position, Quaternion.identity);
    }
}
