/*
 * Raises a platform dist units above the position it had when Up was called, moving at speed units
 * per second. Calling Up again while it moves takes the current position as the new base, which
 * sets a target another dist higher.
 */
using UnityEngine;

public class Elevator : MonoBehaviour
{
    private Vector3 startpos;
    [SerializeField]
    private float dist = 10;
    [SerializeField]
    private float speed = 3;

    private bool powerOn;


    //Powered up, lifting is on
    public void Up()
    {
        startpos = transform.position;
        powerOn = true;
    }

    //Elevator movement
    private void FixedUpdate()
    {
        if (powerOn)
        {
            // MoveTowards stops exactly at the target, so the platform does not overshoot.
            transform.position = Vector3.MoveTowards(transform.position, startpos + new Vector3(0,dist,0), speed * Time.deltaTime);
        }
    }
}
