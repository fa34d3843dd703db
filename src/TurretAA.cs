/*
 * Fires a turret in random bursts. It waits between half of fireTime and the whole of fireTime,
 * then raises Shoot several times, rof seconds apart. After each shot it re-aims the swivel in yaw
 * and the body in pitch, within fixed limits around their starting angles. The coroutine restarts
 * itself, so this repeats for the life of the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TurretAA : MonoBehaviour
{

    [SerializeField]
    private UnityEvent Shoot;
    [SerializeField]
    private GameObject swivel;
    private Vector3 startEuler;
    private Vector3 startSwivelEuler;
    [SerializeField]
    private float fireTime = 3, rof = 0.3f, maxAngleY = 20, maxAngleX = 10;
    [SerializeField]
    private int burst = 4;
    // Start is called before the first frame update
    void Start()
    {
        startEuler = transform.localEulerAngles;
        startSwivelEuler = swivel.transform.localEulerAngles;
        StartCoroutine(Shooter());
    }

    

    IEnumerator Shooter()
    {
        yield return new WaitForSeconds(Random.Range(fireTime * 0.5f, fireTime));
        // The integer Range excludes the upper bound: with burst 4, a burst has 4 to 7 shots.
        int shots = Random.Range(burst, burst * 2);
        while(shots > 0)
        {
            Shoot.Invoke();
            yield return new WaitForSeconds(rof);
            // Offsets are always taken from the stored start angles, so the aim never drifts
            // beyond the limits.
            swivel.transform.localEulerAngles = startSwivelEuler + new Vector3(0, Random.Range(-maxAngleY, maxAngleY), 0);
            transform.localEulerAngles = startEuler + new Vector3(Random.Range(-maxAngleX, maxAngleX), 0, 0);
            shots--;
        }
        StartCoroutine(Shooter());
    }
}
