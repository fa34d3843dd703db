/*
 * Replaces a spawn point with one randomly chosen bot prefab, then destroys the spawn point.
 * MassSpawn runs Spawn on every Spawn_Funcs component on this object and its children, its own
 * included.
 */
using UnityEngine;

public class Spawn_Funcs : MonoBehaviour
{
    [SerializeField]
    private GameObject[] bots;


    public void Spawn()
    {
        // The integer Range excludes the upper bound, so n is a valid index; with an empty array
        // the guard below skips spawning.
        int n = Random.Range(0, bots.Length);
        if (bots.Length > 0)
        {
            Instantiate(bots[n], transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }

    public void MassSpawn()
    {
        Spawn_Funcs[] spawns = GetComponentsInChildren<Spawn_Funcs>();
        foreach(Spawn_Funcs s in spawns)
        {
            s.Spawn();
        }
    }
}
