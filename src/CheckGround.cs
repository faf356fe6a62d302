/*
 * Tracks whether the parent Quararel character is on solid ground from this child collider's
 * contacts. Staying on "Ground" or a "Plataforma" clears aire, and leaving either sets it. While
 * on a platform the character is parented to it, so it is carried along.
 */
using UnityEngine;

public class CheckGround : MonoBehaviour
{
    private Quararel_Controller quararel;
    private Rigidbody2D rb2d;

    private void Start()
    {
        quararel = GetComponentInParent<Quararel_Controller>();
        rb2d = GetComponentInParent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Plataforma"){
            // Landing zeroes the parent body's velocity and marks aire true for this frame only.
            // The stay callback that follows clears it and re-applies the parenting.
            rb2d.velocity = new Vector3(0f, 0f, 0f);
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
