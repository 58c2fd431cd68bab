using UnityEngine;

/// <summary>
/// Has no behaviour; the start menu is driven by StartCanvas.
/// </summary>
public class StartingScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
