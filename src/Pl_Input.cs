/*
 * Turns Unity's input axes and buttons into serialized events that other components subscribe to.
 * Movement and look vectors are raised every frame, and fire, jump and equip are raised from
 * button states, all only while timeScale is above zero. Cancel and Restart are checked outside
 * that gate, so they still work while the game is paused.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A concrete subclass of the generic event, so that it can be serialized and wired in the
/// inspector.
/// </summary>
[System.Serializable]
public class Vector3Pass : UnityEvent<Vector3> { }

[System.Serializable]
public class IntPass : UnityEvent<int> { }


public class Pl_Input : MonoBehaviour
{
    [SerializeField]
    private Vector3Pass _2dMovement;
    [SerializeField]
    private Vector3Pass _3dLook;
    [SerializeField]
    private UnityEvent _Jump;
    [SerializeField]
    private UnityEvent _Fire2Down;
    [SerializeField]
    private UnityEvent _Fire2Up;
    [SerializeField]
    private UnityEvent _Fire1Down;
    [SerializeField]
    private UnityEvent _Fire1Up;
    [SerializeField]
    private UnityEvent _Pause;
    [SerializeField]
    private IntPass _Equip1;
    [SerializeField]
    private IntPass _Equip2;
    [SerializeField]
    private IntPass _Equip3;
    [SerializeField]
    private UnityEvent Restart;
    private Vector3 xMove, zMove, xLook, yLook;

    void Update()
    {
        if (Time.timeScale > 0)
        {
            // Raw axes give -1, 0 or 1 with no smoothing; x and z become a local ground-plane
            // direction.
            xMove = new Vector3(Input.GetAxisRaw("Horizontal"), 0, 0);
            zMove = new Vector3(0, 0, Input.GetAxisRaw("Vertical"));
            _2dMovement.Invoke(xMove + zMove);
            // Mouse Y is negated, so moving the mouse up gives a negative pitch change.
            xLook = new Vector3(-Input.GetAxis("Mouse Y"), 0, 0);
            yLook = new Vector3(0, Input.GetAxis("Mouse X"), 0);
            _3dLook.Invoke(xLook + yLook);
            if (Input.GetButtonDown("Jump"))
            {
                _Jump.Invoke();
            }
            // Held fire buttons raise their event on every frame; a receiver such as Weapon
            // decides how often that turns into shots.
            if (Input.GetButton("Fire2"))
            {
                _Fire2Down.Invoke();
            }
            if (Input.GetButtonUp("Fire2"))
            {
                _Fire2Up.Invoke();
            }
            if (Input.GetButton("Fire1"))
            {
                _Fire1Down.Invoke();
            }
            if (Input.GetButtonUp("Fire1"))
            {
                _Fire1Up.Invoke();
            }
            // Weapons cannot be switched while Fire1 is held.
            if (!Input.GetButton("Fire1"))
            {
                if (Input.GetButtonDown("Equip1"))
                {
                    // Each equip button passes a zero-based gun index.
                    _Equip1.Invoke(0);
                }
                if (Input.GetButtonDown("Equip2"))
                {
                    _Equip2.Invoke(1);
                }
                if (Input.GetButtonDown("Equip3"))
                {
                    _Equip3.Invoke(2);
                }
            }
        }

        if (Input.GetButtonDown("Cancel"))
        {
            _Pause.Invoke();
        }
        if (Input.GetButtonDown("Restart"))
        {
            Restart.Invoke();
        }
    }
}
