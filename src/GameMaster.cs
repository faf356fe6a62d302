/*
 * Holds each character's last checkpoint position and the shared text used for door messages,
 * across scene loads. The first instance reads the character selection in Awake and activates that
 * character's two objects. Later instances destroy themselves. Seleccion_Personaje must already
 * exist when this Awake runs.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameMaster : MonoBehaviour
{
    private static GameMaster instance;

    public Vector2 lastCheckPointPosLorvilor; 
    public Vector2 lastCheckPointPosIxmelix; 
    public Vector2 lastCheckPointPosQuararel;

    public Text texto;

    private Seleccion_Personaje sp;
    public GameObject lorvilor_p;
    public GameObject lorvilor_c;
    public GameObject quararel_p;
    public GameObject quararel_c;
    public GameObject ixmelix_p;
    public GameObject ixmelix_c;

    public bool prueba = true;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
            sp = FindObjectOfType<Seleccion_Personaje>();
            // The selection's setters keep a single flag true, so one pair is activated.
            if (sp.lorvilor)
            {
                lorvilor_p.SetActive(true);
                lorvilor_c.SetActive(true);
            }
            if (sp.ixmelix)
            {
                ixmelix_p.SetActive(true);
                ixmelix_c.SetActive(true);
            }
            if (sp.quararel)
            {
                quararel_p.SetActive(true);
                quararel_c.SetActive(true);
            }
            DontDestroyOnLoad(instance);

        } else
        {
            Destroy(gameObject);
        }

    }
}
