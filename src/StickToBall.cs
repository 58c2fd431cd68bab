/*
 * Moves sprite onto ballPosition every frame, and destroys its own GameObject once ballPosition is
 * destroyed and reads as null.
 */
using UnityEngine;

public class StickToBall : MonoBehaviour
{
    public GameObject sprite;
    public GameObject ballPosition;

    // Update is called once per frame
    void Update()
    {
        if (ballPosition != null)
        {
            sprite.transform.position = ballPosition.transform.position;

        }
        else
        {
            Destroy(gameObject);
        }
    }
}
