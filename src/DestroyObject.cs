/*
 * On start, finds the character selection, the GameMaster and the follow camera and destroys all
 * three, removing the objects kept across scenes by DontDestroyOnLoad. Each one must exist when
 * this runs.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    private GameMaster gm;
    private Seleccion_Personaje sp;
    private Camare_Follow cf;
    private void Start()
    {
        sp = FindObjectOfType<Seleccion_Personaje>();
        gm = FindObjectOfType<GameMaster>();
        cf = FindObjectOfType<Camare_Follow>();
        Destroy(sp.gameObject);
        Destroy(gm.gameObject);
        Destroy(cf.gameObject);
    }
}
