/*
 * Tracks hit points, with optional regeneration, and destroys the object once hp falls below 1.
 * Dying raises AnimDie and detaches the skeleton object so that it outlives the destroyed parent
 * for 60 seconds.
 */
using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour
{
    public float hp = 100;
    public float rate = 10;
    [SerializeField]
    private UnityEvent AnimDie;
    [SerializeField]
    private GameObject skeleton;
    [SerializeField]
    private bool regen;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (regen)
        {
            // Regeneration caps at 100 whatever the starting hp, so a starting hp above 100 drops
            // to 100 on the first frame.
            hp = Mathf.Clamp(hp + rate * Time.deltaTime, 0, 100);
        }
    }

    public void Hurt(float dmg)
    {
        hp -= dmg;
        // Below 1 rather than 0, so hp of 0.5 already counts as dead.
        if(hp < 1)
        {
            Die();
        }
    }

    void Die()
    {
        AnimDie.Invoke();
        skeleton.transform.parent = null;
        Destroy(skeleton, 60);
        Destroy(gameObject);    
    }

}
