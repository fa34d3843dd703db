/*
 * Loads the scene whose build index is NextLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChange : MonoBehaviour
{
    public int NextLevel;

    public void Changelevel()
    {
        SceneManager.LoadScene(NextLevel);
    }

}
