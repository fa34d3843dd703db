/*
 * Flies an object forward at a constant speed and, every time seconds, puts it back at its
 * starting position with a fresh random tilt. The tilt is taken from the start angles, so the
 * random offsets never add up over the loops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunShip : MonoBehaviour
{
    private Vector3 startAngle;
    private Vector3 startPos;
    [SerializeField]
    private float time = 500;
    [SerializeField]
    private float angle = 1;
    [SerializeField]
    private float speed = 10;


    void Start()
    {
        startAngle = transform.localEulerAngles;
        startPos = transform.position;
        StartCoroutine(Reset());
    }

    void Update()
    {
        // The forward vector is already in world space, so the move uses Space.World.
        transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
    }

    IEnumerator Reset()
    {
        // Pitch and yaw each vary by up to angle degrees around the starting rotation; roll stays
        // fixed.
        transform.localEulerAngles = startAngle + new Vector3(Random.Range(-angle, angle), Random.Range(-angle, angle), 0);
        yield return new WaitForSeconds(time);
        transform.position = startPos;
        StartCoroutine(Reset());
    }
}
