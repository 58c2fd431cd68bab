/*
 * Runs a level. Start registers this level's spawn points with the Manager, spawns one or two
 * players and starts two coroutines that restart themselves: one drops random weapons at intervals
 * set per stage, the other drains health at a fixed interval. Update drives the health bar and
 * score text, and loads GameOver when health reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneManagere : MonoBehaviour
{


    public float timer;
    public GameObject spawnWeaponsPosition;
    public int arrayCheck;
    public GameObject[] weapons;
    public Transform[] spawns;
    public GameObject spawn;
    public float randomRange;

    public Manager manager;

    public float health;
    public float interval;
    public float amount;

    public Image healthBar;

    public GameObject spawnPointOne;
    public GameObject spawnPointTwo;

    public Text score;

    /// <summary>
    /// Each entry is a stage: x is how long timer must run before moving to the next stage, and y
    /// is the delay in seconds between weapon spawns during that stage.
    /// </summary>
    public Vector2[] timeIntervial;

    void Awake()
    {
        manager = Manager.instance;
    }

        // Start is called before the first frame update
    void Start()
    {
        healthBar.fillAmount = 1;

        manager.spawnPointOne = spawnPointOne;
        manager.spawnPointTwo = spawnPointTwo;

        health = manager.health;
        arrayCheck = 0;

        SpawnPlayers();
        StartCoroutine("SpawnWeapon");
        StartCoroutine("HealthLoss");
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // The fill is current health over configured health. For example, 50 of 100 gives 0.5.
        healthBar.fillAmount = health / manager.health;

        score.text = manager.score.ToString();
        // The clamp keeps health between 0 and the Manager's maximum, so health gains cannot push
        // it past the full bar.
        health = Mathf.Clamp(health, 0, manager.health);

        if(health <= 0)
        {
            // The flag is set before loading, so the Manager switches to the game-over music once
            // that scene is active.
            manager.isGameOver = true;
            SceneManager.LoadScene("GameOver");
        }
    }

    public void SpawnPlayers()
    {
        if (manager.playerNumber == 1)
        {
            Instantiate(manager.characterOneSpawnable, spawnPointOne.GetComponent<SpawnPlayer>().spawnPoint.transform.position, Quaternion.identity);
        }
        else if (manager.playerNumber == 2)
        {
            Instantiate(manager.characterOneSpawnable, spawnPointOne.GetComponent<SpawnPlayer>().spawnPoint.transform.position, Quaternion.identity);
            Instantiate(manager.characterTwoSpawnable, spawnPointTwo.GetComponent<SpawnPlayer>().spawnPoint.transform.position, Quaternion.identity);
        }
    }




    /// <summary>
    /// Integer Random.Range(0, 9) picks a prefab index from 0 to 8. The x and z offsets each fall
    /// between -0.3 and randomRange. For example, with stages (30, 3) and (60, 1), a weapon spawns
    /// every 3 seconds until timer passes 30, then every second.
    /// </summary>
    IEnumerator SpawnWeapon()
    {
        Instantiate(weapons[Random.Range(0, 9)], spawns[Random.Range(0, spawns.Length)].position + new Vector3(Random.Range(-0.3f, randomRange),0,Random.Range(-0.3f , randomRange)), Quaternion.identity);

        // The last stage lasts for the rest of the level.
        if(arrayCheck < timeIntervial.Length - 1 && timer > timeIntervial[arrayCheck].x)
        {
            arrayCheck++;
            timer = 0;
        }
        // After the wait, the coroutine starts a fresh copy of itself by name instead of looping.
        yield return new WaitForSeconds(timeIntervial[arrayCheck].y);
        StartCoroutine("SpawnWeapon");
    }

    /// <summary>
    /// Subtracts amount every interval seconds. For example, amount 2 and interval 1 drain 2 health
    /// per second.
    /// </summary>
    IEnumerator HealthLoss()
    {
        health -= amount;
        yield return new WaitForSeconds(interval);
        StartCoroutine("HealthLoss");
    }
}
