/*
 * Moves a projectile forward at a constant speed and ends it either after time seconds or just
 * after it enters a trigger. On contact it damages any Health on the collider. Ending spawns the
 * blast object, removes it 0.3 s later, and destroys the bullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    

    [SerializeField]
    private GameObject blast;
    [SerializeField]
    private float speed = 10;
    [SerializeField]
    private float time = 100;
    [SerializeField]
    private float damage = 20;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(End(time));
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.position += transform.forward * Time.deltaTime * speed;
    }

    void OnTriggerEnter(Collider col)
    {
        Health h = col.GetComponent<Health>();
        if (h)
        {
            h.Hurt(damage);
        }
        // A short delay rather than an immediate end, so the blast appears at the contact point.
        StartCoroutine(End(.01f));
    }

    IEnumerator End(float t)
    {
        yield return new WaitForSeconds(t);
        GameObject bl = Instantiate(blast, transform.position, transform.rotation);
        Destroy(bl, 0.3f);
        Destroy(gameObject);
    }
}
