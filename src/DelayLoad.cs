/*
 * Raises the load event one second after the object starts, once only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class DelayLoad : MonoBehaviour
{
    [SerializeField]
    private UnityEvent load;

    void Start()
    {
        StartCoroutine(Loading());
    }

    IEnumerator Loading()
    {
        yield return new WaitForSeconds(1);
        load.Invoke();
    }
}
