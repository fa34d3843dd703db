/*
 * Raises Trigger when a collider enters. In the default mode it fires once and turns its own
 * collider off; in player-only mode it fires on every entry by an object tagged Player.
 */
using UnityEngine;
using UnityEngine.Events;

public class Trig : MonoBehaviour
{
   [SerializeField]
   private UnityEvent Trigger;
    [SerializeField]
    private bool playerOnly;

    private void OnTriggerEnter(Collider col)
    {
        if(playerOnly == false)
        {
            // Disabling the collider before invoking keeps further entries from firing it again.
            GetComponent<Collider>().enabled = false;
            Trigger.Invoke();
            
        }else if(col.tag == "Player")
        {
            Trigger.Invoke();
        }
    }
}
