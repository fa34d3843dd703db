using UnityEngine;

public class PauseGame : MonoBehaviour
{
    private bool paused;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (paused)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    public void Pause()
    {
        paused = !paused;
        if (paused)
        {
            // At time scale 0, Update still runs but deltaTime and scaled waits halt, so movement,
            // coroutines and physics stop.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
            // Resets the physics step to 0.02 seconds on resume.
            Time.fixedDeltaTime = 0.02f;
        }
    }
}
