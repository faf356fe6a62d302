/*
 * Ground check of the networked Quararel: clears aire on Ground or a Plataforma, sets it on
 * leaving, and makes Quararel ride a platform as a child of it, as Net_Check_Ground_A does for Lorvilor.
 */
using UnityEngine;

public class Net_CheckGround : MonoBehaviour
{
    private Net_Quararel_Controller quararel;
    private Rigidbody2D rb2d;

    void Start()
    {
        quararel = GetComponentInParent<Net_Quararel_Controller>();
        rb2d = GetComponentInParent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Plataforma")
        {
            rb2d.velocity = new Vector3(0, 0, 0);
            quararel.transform.parent = col.transform;
            quararel.aire = true;
        }
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {
            quararel.aire = false;
        }
        if (col.gameObject.tag == "Plataforma")
        {
            quararel.transform.parent = col.transform;
            quararel.aire = false;
        }
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {
            quararel.aire = true;
        }
        if (col.gameObject.tag == "Plataforma")
        {
            quararel.transform.parent = null;
            quararel.aire = true;
        }
    }
}
