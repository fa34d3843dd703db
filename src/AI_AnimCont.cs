/*
 * Turns an agent's body and drives its Animator from the agent's AI state and navigation velocity.
 * Each frame it reads target and LOS from AI_Base: with a target in sight the body eases toward
 * the target, otherwise toward its travel direction. It then sets the integer State parameter from
 * speed and the angle between facing and motion. dir keeps the last heading, so an agent that
 * stops holds its orientation. Die takes the object out of its Faction lists, sets State 4 and
 * disables this component so Update no longer overwrites that state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AI_AnimCont : MonoBehaviour
{
    private NavMeshAgent nav;
    private Animator anim;
    private AI_Base ai;

    /// <summary>
    /// Last heading the body turned toward; it is reused when the agent is nearly still.
    /// </summary>
    private Vector3 dir;
    private float angle;

    Vector3 dirToTarget = Vector3.zero;
    [SerializeField]
    private float lookSpeed = 5;

    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();
        ai = GetComponent<AI_Base>();
        dir = transform.forward;

    }

    // Update is called once per frame
    void Update()
    {
        float speed = nav.velocity.magnitude;

        if (ai.target && ai.LOS)
        {
            dirToTarget = ai.target.transform.position - transform.position;
            dir = dirToTarget;
            // Slerp by lookSpeed times deltaTime closes a fraction of the remaining turn each
            // frame; at 5 and 60 fps that is about 8%.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dirToTarget.normalized), lookSpeed * Time.deltaTime);
        }
        else
        {
            // Below 0.1 speed the velocity is not used as a heading, and the body keeps easing
            // toward the stored dir.
            if (speed < .1f)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir.normalized), lookSpeed * Time.deltaTime);
            }
            else
            {
                dir = nav.velocity;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir.normalized), lookSpeed * Time.deltaTime);
                // Without a visible target the facing reference is the velocity itself, so the
                // angle below comes out near 0 and movement plays State 2.
                dirToTarget = dir;
            }
        }

        // Angle between the facing direction and the movement; it picks forward or sideways
        // movement animation below.
        angle = Vector3.Angle(dirToTarget, nav.velocity);

        // Stopped gives 0 without a target and 1 with one; moving gives 2 within 45 degrees of the
        // facing reference and 3 beyond, for example 3 when strafing at 90 degrees.
        if (speed < .1f)
        {
            if (ai.target)
            {
                anim.SetInteger("State", 1);
            }
            else
            {
                anim.SetInteger("State", 0);
            }
        }
        else if (Mathf.Abs(angle) < 45)
        {
            anim.SetInteger("State", 2);
        }
        else
        {
            anim.SetInteger("State", 3);
        }
    }

    public void Die()
    {
        GetComponent<Faction>().Remove();
        anim.SetInteger("State", 4);
        // Disabling stops Update, so State 4 stays set.
        enabled = false;
    }

}
