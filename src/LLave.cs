/*
 * A key pickup that adds one to the linked door's key count and destroys itself when any of the
 * three players touches it.
 */
using UnityEngine;

public class LLave : MonoBehaviour
{
    public GameObject puerta;
    private Control_Puerta_LLaves llave;
    void Start()
    {
        // puerta must carry a Control_Puerta_LLaves component.
        llave = puerta.GetComponent<Control_Puerta_LLaves>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "PlayerIxmelix" || collision.tag == "PlayerQuararel" || collision.tag == "PlayerLorvilor")
        {
            llave.sumLlave();
            Destroy(gameObject);
        }
    }
}
