/*
 * Sets load to true waitBeforeTime seconds after StartAura; StopAura cancels the pending wait and
 * clears load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stop_Load : MonoBehaviour
{
    Coroutine manager;
    public float waitBeforeTime;
    public bool load;


    public void StartAura()
    {
        // Stopping the earlier coroutine keeps a single timer, so the delay always counts from the
        // latest StartAura call.
        if (manager != null)
        {
            StopCoroutine(manager);
        }
        manager = StartCoroutine(Manager());
    }

    public void StopAura()
    {
        StopCoroutine(manager);
        load = false;
    }

    public IEnumerator Manager()
    {
        yield return new WaitForSeconds(waitBeforeTime);
        load = true;
        Debug.Log("Listo");
    }

    public bool getLoad()
    {
        return load;
    }

    public void setLoad(bool ld)
    {
        load = ld;
    }
}
