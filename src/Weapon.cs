/*
 * Controls how often a gun raises Shoot. A call to Fire is ignored while a burst is running.
 * Automatic weapons start a new burst on any call after that, while semi-automatic ones also need
 * FireUp to clear disconnect first. Each burst raises Shoot burst times, rof seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Weapon : MonoBehaviour
{
    private bool busy;
    private bool disconnect;
    [SerializeField]
    private bool automatic;
    [SerializeField]
    private UnityEvent Shoot;
    [SerializeField]
    private float rof = 0.2f;
    [SerializeField]
    private int burst = 1;

    private void OnDisable()
    {
        StopAllCoroutines();
        // Stopping the coroutine skips the end of CoolOff, so busy is cleared here or the weapon
        // would stay locked.
        busy = false;
    }
    public void Fire()
    {
        if (!busy)
        {
            if (automatic)
            {
                StartCoroutine(CoolOff());
            }
            else
            {
                if (!disconnect)
                {
                    StartCoroutine(CoolOff());
                }
            }
        }
    }

    public void FireUp()
    {
        disconnect = false;
    }

    IEnumerator CoolOff()
    {
        busy = true;
        // Set at each burst start; semi-automatic fire stays blocked until FireUp clears it, even
        // after busy is cleared.
        disconnect = true;
        int b = burst;
        while (b > 0)
        {
            b -= 1;
            Shoot.Invoke();
            yield return new WaitForSeconds(rof);
        }
        busy = false;

    }
}
