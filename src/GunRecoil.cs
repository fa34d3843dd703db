using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Recoil for the gun
public class GunRecoil : MonoBehaviour
{
    private Animator anim;

    //Start script finds the animator
    private void Start()
    {
        // The animator is on a parent, shared with anything else that sets its State.
        anim = GetComponentInParent<Animator>();
    }

    //Fires the recoil, sets the animator to the recoil animation
    public void Fire()
    {
        anim.SetInteger("State", 1);
        StartCoroutine(Reset());
    }

    //Resets the animation back to the idle state after a physics update
    IEnumerator Reset()
    {
        // State 1 lasts one physics step, long enough for the animator to take the recoil
        // transition.
        yield return new WaitForFixedUpdate();
        anim.SetInteger("State", 0);
    }

    private void OnDisable()
    {
        // A disabled gun drops its pending reset.
        StopAllCoroutines();
    }
}
