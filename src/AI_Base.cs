/*
 * Runs an agent's decision loop as three coroutines that each restart themselves for the life of
 * the object. CheckRoutine raises FindEnemy every 0.2–0.5 s, then steers toward the target plus a
 * wandering offset, or toward the object tagged End when there is no target. Shooter raises Shoot
 * whenever LOS is set, then raises Release after roughly rof seconds. ChangeDisp picks a new
 * random offset every 2–10 s. target and LOS are public so that other components can set them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class AI_Base : MonoBehaviour
{
    private NavMeshAgent nav;
    public GameObject target;
    [SerializeField]
    private float rof = 1;
    [SerializeField]
    private bool move = true;
    [SerializeField]
    private float displace = 20;
    [SerializeField]
    private UnityEvent FindEnemy;
    [SerializeField]
    private UnityEvent Shoot;
    [SerializeField]
    private UnityEvent Release;
    public bool LOS;
    public bool destination;
    private GameObject dest;

    private Vector3 displacement;
    private Vector3 endDisplacement;
    private Vector3 endDestination;

    void Start()
    {
        // Fixed horizontal offset around the End point, picked once, so agents spread out there
        // instead of stacking on one spot.
        endDisplacement = new Vector3(Random.Range(-displace, displace), 0, Random.Range(-displace, displace));
        nav = GetComponent<NavMeshAgent>();
        if (destination)
        {
            dest = GameObject.FindGameObjectWithTag("End");
        }
        StartCoroutine(ChangeDisp());
        StartCoroutine(CheckRoutine());
        StartCoroutine(Shooter());
    }

    IEnumerator CheckRoutine()
    {
        FindEnemy.Invoke();

        if (target)
        {
            if (move && nav)
            {
                // The destination follows the target each check, shifted by the current random
                // offset.
                nav.destination = target.transform.position + displacement;
            }
            // Clearing endDestination forces it to be sent again once the target is lost.
            endDestination = Vector3.zero;
        }
        else if (destination && dest && endDestination != dest.transform.position + endDisplacement)
        {
            nav.destination = dest.transform.position + endDisplacement;
            endDestination = dest.transform.position + endDisplacement;
        }

        yield return new WaitForSeconds(Random.Range(.2f, .5f));
        StartCoroutine(CheckRoutine());
    }

    IEnumerator Shooter()
    {
        if (!target)
        {
            // A lost target clears LOS, so no further shots are raised until LOS is set again.
            LOS = false;
        }
        if (LOS)
        {
            Shoot.Invoke();
        }
        // The gap varies by plus or minus 10%: with rof 1 it lies between 0.9 and 1.1 s.
        yield return new WaitForSeconds(Random.Range(rof * 0.9f, rof * 1.1f));
        // Release is raised after every wait, whether or not Shoot was raised.
        Release.Invoke();
        StartCoroutine(Shooter());
    }

    IEnumerator ChangeDisp()
    {
        // Unlike endDisplacement, this offset also varies on the vertical axis.
        displacement = new Vector3(Random.Range(-displace, displace), Random.Range(-displace, displace), Random.Range(-displace, displace));
        yield return new WaitForSeconds(Random.Range(2f, 10f));
        StartCoroutine(ChangeDisp());
    }
}
