/*
 * Keeps the parent Lorvilor character's aire flag in step with this child collider's contacts.
 * Contact with "Ground" or a "Plataforma" clears it and leaving either sets it. A touched platform
 * becomes the character's transform parent until the contact ends.
 */
using UnityEngine;

public class Check_Ground_A : MonoBehaviour
{
    private Lorvilor_Controller lorvilor;
    private Rigidbody2D rb2d;

    private void Start()
    {
        lorvilor = GetComponentInParent<Lorvilor_Controller>();
        rb2d = GetComponentInParent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Plataforma")
        {
            // On first contact with a platform, velocity is zeroed and aire is set true; the next
            // stay callback sets it false.
            rb2d.velocity = new Vector3(0f, 0f, 0f);
            lorvilor.transform.parent = col.transform;
            lorvilor.aire = true;
        }
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {
            lorvilor.aire = false;
        }
        if (col.gameObject.tag == "Plataforma")
        {
            lorvilor.transform.parent = col.transform;
            lorvilor.aire = false;
        }
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ground")
        {
            lorvilor.aire = true;
        }
        if (col.gameObject.tag == "Plataforma")
        {
            lorvilor.transform.parent = null;
            lorvilor.aire = true;
        }
    }
}
