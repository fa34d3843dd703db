/*
 * Moves a first-person character through a CharacterController. Move stores the input direction
 * and builds vertical speed in fall. Look accumulates pitch and yaw. Jump sets an upward fall when
 * a downward sphere cast finds ground. FixedUpdate applies all of this in the character's local
 * space, cuts a rise short when the head hits something, and writes yaw to the body and pitch to
 * the camera.
 */
using UnityEngine;

public class Human_Ctrl : MonoBehaviour
{
    [SerializeField]
    private LayerMask maskJump;
    private Vector3 direction;
    private RaycastHit jumpChecker, headChecker;
    private CharacterController character;
    [SerializeField]
    private GameObject cameraObject;
    [SerializeField]
    private float speed = 3;
    [SerializeField]
    private float lookSpeed = 10;
    [SerializeField]
    private float lookLimit = 80;
    [SerializeField]
    private float jumpPower = 10, jumpCheckRadius = 0.2f;
    private Vector3 fall;
    private float x, y;
    // Start is called before the first frame update
    void Start()
    {
        character = GetComponent<CharacterController>();
        x = cameraObject.transform.localEulerAngles.x;
        y = transform.localEulerAngles.y;
    }

    void FixedUpdate()
    {
        // Only while rising: a sphere cast upward that hits something flips the rise into an equal
        // fall, so the character does not stick to a ceiling.
        if(fall.y > 0.1f)
        {
            Ray r = new Ray(transform.position, transform.up);
            // The cast starts at the pivot; with height 2, center y 1 and skin 0.08 it reaches
            // 2.08 up, just past the top.
            Physics.SphereCast(r, jumpCheckRadius, out headChecker, character.height / 2 + character.skinWidth + character.center.y, maskJump);
            if(headChecker.collider)
            {
                fall = new Vector3(0, Mathf.Abs(fall.y) * -1, 0);
            }
        }

        // Input is normalized so diagonals are no faster. The body only yaws, so the vertical fall
        // stays vertical after TransformDirection.
        character.Move(transform.TransformDirection((direction.normalized * speed + fall) * Time.deltaTime));

        // Keeps yaw within 0 to 360 after Look has added to it.
        if(y >= 360)
        {
            y -= 360;
        }else if(y < 0)
        {
            y += 360;
        }

        transform.localEulerAngles = new Vector3(0f, y, 0f);
        cameraObject.transform.localEulerAngles = new Vector3(x, 0, 0);

    }

    public void Move(Vector3 dir)
    {
        // Gravity accumulates on each call while airborne or rising, and is zeroed only when the
        // character is grounded and not moving up.
        if (character.isGrounded && fall.y <= 0)
        {
            fall = Vector3.zero;
        }
        else
        {
            fall += Physics.gravity * Time.deltaTime;
        }

        direction = dir;
    }

    public void Look(Vector3 dir)
    {
        x += dir.x * lookSpeed;
        y += dir.y * lookSpeed;

        // Only pitch is clamped; yaw is wrapped in FixedUpdate.
        x = Mathf.Clamp(x, -lookLimit, lookLimit);
    }

    public void Jump()
    {
        Ray r = new Ray(transform.position, transform.up * -1);
        // With height 2, center y 1 and skin 0.08 the cast reaches only 0.08 below the pivot, so a
        // jump needs ground right at the feet.
        Physics.SphereCast(r, jumpCheckRadius,out jumpChecker, character.height / 2 + character.skinWidth - character.center.y, maskJump);

        if (jumpChecker.collider)
        {
            fall = new Vector3(0, jumpPower, 0);
        }
    }
}
