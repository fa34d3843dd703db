/*
 * Camera actions raised by other components. Zoom swaps the field of view between zoomFOV and the
 * value read at Start. Die hands the camera's Rigidbody to physics so that it falls, and removes
 * the camera's first child. The restart calls reload the active scene after 3 or 0.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraFuncs : MonoBehaviour
{
    private float baseFOV;
    [SerializeField]
    private float zoomFOV = 30;
    private Camera cam;


    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
        // Captured once, so ZoomOut always returns to the starting field of view.
        baseFOV = cam.fieldOfView;
    }


    public void ZoomIn()
    {
        cam.fieldOfView = zoomFOV;
    }

    public void ZoomOut()
    {
        cam.fieldOfView = baseFOV;
    }

    public void Die()
    {
        transform.GetComponent<Rigidbody>().useGravity = true;
        transform.GetComponent<Rigidbody>().isKinematic = false;
        Destroy(cam.transform.GetChild(0).gameObject);
    }

    public void Restart()
    {
        StartCoroutine(Reset(3));
    }

    public void RestartFast()
    {
        StartCoroutine(Reset(.5f));
    }

    IEnumerator Reset(float t)
    {
        yield return new WaitForSeconds(t);
        // The scene is reloaded by name, so it starts again from its initial state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
