/*
 * Updates the parent Ixmelix character's aire flag from this child collider. While touching
 * "Ground" or a "Plataforma" it is false, and after leaving either it is true. Platforms are made
 * the character's parent during contact, so the character rides them.
 */
using UnityEngine;

public class Check_Ground_D : MonoBehaviour
{
    private Ixmelix_Controller ixmelix;
    private Rigidbody2D rb2d;

    private void Start()
    {
        ixmelix = GetComponentInParent<Ixmelix_Controller>();
        rb2d = GetComponentInParent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Plataforma")
        {
            // Entering a platform stops the body and briefly sets aire true, until the stay
            // callback on a later step clears it.
            rb2d.velocity = new Vector3(0f, 0f, 0f);
            ixmelix.transform.parent = col.transform;
            ixmelix.aire = true;
        }
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {
            ixmelix.aire = false;
        }
        if (col.gameObject.tag == "Plataforma")
        {
            ixmelix.transform.parent = col.transform;
            ixmelix.aire = false;
        }
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {
            ixmelix.aire = true;
        }
        if (col.gameObject.tag == "Plataforma")
        {
            ixmelix.transform.parent = null;
            ixmelix.aire = true;
        }
    }
}
