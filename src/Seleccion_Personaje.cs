/*
 * Keeps the chosen character across scene loads as a single persistent instance. GameMaster and
 * Camare_Follow read its three flags to pick which character to activate and follow. Each setter
 * raises one flag and clears the other two, so after any call exactly one is true.
 */
using UnityEngine;

public class Seleccion_Personaje : MonoBehaviour
{
    public static Seleccion_Personaje Instance;

    public bool lorvilor;
    public bool ixmelix;
    public bool quararel;

    private void Awake()
    {
        // The first instance registers and survives scene loads; any later instance destroys
        // itself.
        if (Seleccion_Personaje.Instance == null)
        {
            Seleccion_Personaje.Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public void setTrueLorvilor()
    {
        lorvilor = true;
        quararel = false;
        ixmelix = false;
    }
    public void setTrueIxmelix()
    {
        lorvilor = false;
        quararel = false;
        ixmelix = true;
    }
    public void setTrueQuararel()
    {
        lorvilor = false;
        quararel = true;
        ixmelix = false;
    }
}
