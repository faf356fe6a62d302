/*
 * Moves the camera smoothly toward the followed object on each physics step, clamped to the
 * rectangle between minCamPos and maxCamPos. Start keeps one instance across scenes and picks
 * ixmelix or quararel as follow from the character selection. When follow is missing, Update falls
 * back to target, which Share sets.
 */
using UnityEngine;

public class Camare_Follow : MonoBehaviour
{
    private static Camare_Follow instace;

    public GameObject follow;
    public GameObject target;
    
    public Vector2 minCamPos;
    public Vector2 maxCamPos;
    public float smoothTime;
    private Vector2 velocity;

    private Seleccion_Personaje sp;
    public GameObject ixmelix;
    public GameObject quararel;
    public bool ixmelix_check;
    public bool quararel_check;

    void Start()
    {
        // A duplicate destroys itself but still runs the rest of Start during this frame.
        if (instace == null)
        {
            instace = this;
            DontDestroyOnLoad(instace);
        }
        else
        {
            Destroy(gameObject);
        }

        sp = FindObjectOfType<Seleccion_Personaje>();
        if (sp.ixmelix)
        {
            follow = ixmelix;

        }
        if (sp.quararel)
        {
            follow = quararel;
        }
    }

    void Update()
    {
        if (follow == null)
        {
            follow = target;
        }
    }

    private void FixedUpdate()
    {
        // Each axis is smoothed separately and then clamped: a smoothed x of 12 with maxCamPos.x
        // 10 becomes 10, and z is kept.
        float posX = Mathf.SmoothDamp(transform.position.x, follow.transform.position.x, ref velocity.x, smoothTime);
        float posY = Mathf.SmoothDamp(transform.position.y, follow.transform.position.y, ref velocity.y, smoothTime);

        transform.position = new Vector3(Mathf.Clamp(posX, minCamPos.x, maxCamPos.x), Mathf.Clamp(posY, minCamPos.y, maxCamPos.y), transform.position.z);
    }

    public void Share(GameObject go)
    {
        target = go;
    }
}
