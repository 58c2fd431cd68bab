/*
 * Holds a weaponDone GameObject reference set in the Inspector.
 */
using UnityEngine;

public class SpriteDoneWeapon : MonoBehaviour
{
    public GameObject weaponDone;
}
