/*
 * Shows a muzzle flash briefly with random size and roll. Fire stops any running flash and starts
 * a new one. The renderer is hidden at Awake, after each flash, and when the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{

    private Vector3 scale;
    private Renderer r;

    [SerializeField]
    private float time = .1f;

    void Awake()
    {
        // The base scale is read before any flash changes it, so every random size comes from the
        // original values.
        scale = transform.localScale;
        r = GetComponent<Renderer>();
        r.enabled = false;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        r.enabled = false;

    }

    public void Fire()
    {
        StopAllCoroutines();
        r.enabled = false;
        StartCoroutine(Flash());
    }

    IEnumerator Flash()
    {
        r.enabled = true;
        // Width and height share one value, between 0.7 times scale.x and 1.4 times scale.y.
        float siz = Random.Range(scale.x * 0.7f, scale.y * 1.4f );
        transform.localScale = new Vector3(siz, siz, scale.z * Random.Range(1f, 2f));
        transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        yield return new WaitForSeconds(time);
        r.enabled = false;
    }

}
