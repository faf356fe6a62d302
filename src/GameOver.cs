/*
 * Grows the text's font size by tamSuma on every physics step until it equals tamMax. The wait
 * inside Manager delays nothing, because FixedUpdate starts a new coroutine each step.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public Text text;
    public int tamMax;
    public int tamSuma;
    private Coroutine manager;
    public float timeWait;
    void FixedUpdate()
    {
        manager = StartCoroutine(Manager());
    }

    public IEnumerator Manager()
    {
        // The stop test is exact equality, so tamMax must be reachable in steps of tamSuma: a size
        // of 20 growing by 5 stops at 40.
        if(text.fontSize != tamMax)
        {
            text.fontSize += tamSuma;
        }
        yield return new WaitForSecondsRealtime(timeWait);
    }
}
