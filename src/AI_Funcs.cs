/*
 * Gives an agent sight and target choice. CheckLOS casts rays from the eyes object toward a
 * candidate and writes the result into AI_Base.LOS as well as returning it. LOScheck refreshes LOS
 * for the current target every 0.1–2 s. GetEnemy looks through the opposing list held by Faction
 * and keeps the nearest candidate that can be seen, starting from the current target's distance
 * when that target is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AI_Funcs : MonoBehaviour
{
    private AI_Base ai;
    private Faction fac;
    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private GameObject eyes;
    [SerializeField]
    private float ROS = 100;

    void Start()
    {
        ai = GetComponent<AI_Base>();
        fac = GetComponentInChildren<Faction>();
        StartCoroutine(LOScheck());
    }

    public bool CheckLOS(GameObject g)
    {
        // The first ray aims at the candidate's pivot; if it fails, a second ray aims 1.4 units
        // higher.
        Ray r = new Ray(eyes.transform.position, g.transform.position - eyes.transform.position);
        RaycastHit ri;
        // The hit result is read through ri.collider, which stays null when nothing within ROS on
        // the mask was struck.
        Physics.Raycast(r, out ri, ROS, mask);

        if (ri.collider)
        {
            // Any first hit on the Player or Enemy layer counts as sight, not only a hit on g
            // itself.
            if (ri.collider.gameObject.layer == LayerMask.NameToLayer("Player") ||
                ri.collider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                ai.LOS = true;
                return true;
            }
        }

        r = new Ray(eyes.transform.position, g.transform.position + Vector3.up * 1.4f - eyes.transform.position);
        Physics.Raycast(r, out ri, ROS, mask);

        if (ri.collider)
        {
            if (ri.collider.gameObject.layer == LayerMask.NameToLayer("Player") ||
                ri.collider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                ai.LOS = true;
                return true;
            }
        }
        ai.LOS = false;
        return false;
    }

    IEnumerator LOScheck()
    {
        if (ai.target)
        {
            CheckLOS(ai.target);
        }
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 2));
        StartCoroutine(LOScheck());
    }

    public void GetEnemy()
    {
        // Candidates further than 1000 units are never chosen.
        float nearest = 1000;
        if (ai && ai.target)
        {
            if (CheckLOS(ai.target))
            {
                // A visible current target sets the bar, so a candidate replaces it only when it
                // is strictly closer: a target at 30 loses to a visible candidate at 20.
                nearest = Vector3.Distance(transform.position, ai.target.transform.position);
            }
        }
        if (fac)
        {
            foreach (GameObject g in fac.gs)
            {
                if (g && transform)
                {
                    float dist = Vector3.Distance(transform.position, g.transform.position);
                    if (dist < nearest)
                    {
                        // CheckLOS overwrites ai.LOS, so a failed check on a candidate would hide
                        // the current target; the saved value is put back.
                        bool seen = ai.LOS;
                        if (CheckLOS(g))
                        {
                            ai.target = g;
                            nearest = dist;
                        }
                        else
                        {
                            ai.LOS = seen;
                        }
                    }
                }
            }
        }
    }
}
