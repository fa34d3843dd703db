using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Faction : MonoBehaviour
{
    //Faction script - Sorts characters into groups
    //Uses lists to determine enemies and allies
    [SerializeField]
    private bool goodChar;
    /// <summary>
    /// Static lists are shared by every Faction and are not cleared by this class when the scene
    /// reloads.
    /// </summary>
    public static List<GameObject> good = new List<GameObject>();
    public static List<GameObject> bad = new List<GameObject>();
    public List<GameObject> gs = new List<GameObject>();






    //Sorting characters on startup
    private void Start()
    {
        AddToList(gameObject, goodChar);
        StartCoroutine(ListUpdate());
    }

    private void AddToList(GameObject g, bool goodc)
    {
        if (goodc)
        {
            good.Add(g);
            // gs points to the other side's list itself, not a copy, so it sees every later
            // addition and removal.
            gs = bad;
        }
        else
        {
            bad.Add(g);
            gs = good;
        }
    }

    IEnumerator ListUpdate()
    {
        // Reassigns the opposing list every 0.1 to 1 seconds.
        yield return new WaitForSeconds(Random.Range(0.1f, 1));
        if (goodChar)
        {
            gs = bad;
        }
        else
        {
            gs = good;
        }
        StartCoroutine(ListUpdate());
    }

    //Character dead - removes character from lists
    public void Remove()
    {
        good.Remove(gameObject);
        bad.Remove(gameObject);
    }
}
