/*
 * Keeps the first instance alive across scene loads through a static reference; every later copy
 * destroys its own object.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    static DontDestroy instace;

    private void Start()
    {
        if(instace == null)
        {
            instace = this;
            DontDestroyOnLoad(instace);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
