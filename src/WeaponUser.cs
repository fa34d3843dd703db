/*
 * Passes fire and release calls to the events of the equipped gun. Equip replaces Shoot and Discon
 * with one of three pairs and activates only the matching entry in guns. An index outside 0–2
 * keeps the current events but still deactivates every gun whose position does not match.
 */
using UnityEngine;
using UnityEngine.Events;

public class WeaponUser : MonoBehaviour
{
    [SerializeField]
    private UnityEvent Shoot;
    [SerializeField]
    private UnityEvent Discon;
    [SerializeField]
    private UnityEvent gun1;
    [SerializeField]
    private UnityEvent gun2;
    [SerializeField]
    private UnityEvent gun3;
    [SerializeField]
    private UnityEvent up1;
    [SerializeField]
    private UnityEvent up2;
    [SerializeField]
    private UnityEvent up3;
    private int which;
    [SerializeField]
    private GameObject[] guns;
    public void Fire()
    {
        Shoot.Invoke();
    }

    public void FireUp()
    {
        Discon.Invoke();
    }

    public void Equip(int i)
    {
        which = i;

        // Index 0, 1 and 2 choose the first, second and third pair; these match the values that
        // Pl_Input passes.
        if(i == 0)
        {
            Shoot = gun1;
            Discon = up1;
        }
        else if(i == 1)
        {
            Shoot = gun2;
            Discon = up2;
        }
        else if(i == 2)
        {
            Shoot = gun3;
            Discon = up3;
        }

        int n = 0;
        foreach(GameObject g in guns)
        {
            // Guns are matched by array position, so the guns array order must follow the event
            // pairs.
            if(n == i)
            {
                g.SetActive(true);
            }
            else
            {
                g.SetActive(false);
            }
            n += 1;
        }
    }
}
