using UnityEngine;

public class QuitGameOnKeypress : MonoBehaviour
{
    public KeyCode key = KeyCode.Escape;

    // Update is called once per frame
    void Update()
    {
        // Application.Quit has no effect in the Editor; only a built player closes.
        if (Input.GetKeyDown(key))
        {
            Application.Quit();
        }
    }
}
