/*
 * Ground check of the networked Ixmelix: clears aire on Ground or a Plataforma, sets it on
 * leaving, and makes Ixmelix ride a platform as a child of it, as Net_Check_Ground_A does for Lorvilor.
 */
using UnityEngine;

public class Net_Check_Ground_D : MonoBehaviour
{
    private Net_Ixmelix_Controller ixmelix;
    private Rigidbody2D rb2d;

    void Start()
    {
        ixmelix = GetComponentInParent<Net_Ixmelix_Controller>();
        rb2d = GetComponentInParent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Plataforma")
        {
            rb2d.velocity = new Vector3(0, 0, 0);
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
