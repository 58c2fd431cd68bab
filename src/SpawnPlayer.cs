/*
 * Holds the object whose position a player is spawned at.
 */
using UnityEngine;

public class SpawnPlayer : MonoBehaviour
{
    public GameObject spawnPoint;
}
