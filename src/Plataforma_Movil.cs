/*
 * Moves a platform back and forth between its starting position and the target's position by
 * moving the target transform to the other end each time the platform reaches it.
 */
using UnityEngine;

public class Plataforma_Movil : MonoBehaviour
{
    public Transform target;
    public float speed;

    private Vector3 start;
    private Vector3 end;

    private void Start()
    {
        if (target != null)
        {
            // Detaching target keeps it from moving along with the platform when it is a child.
            target.parent = null;

            start = transform.position;
            end = target.position;
        }
    }

    private void FixedUpdate()
    {
        if (target != null)
        {
            float step = speed * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, target.position, step);

            // Exact equality is reached because MoveTowards lands on the target once it is within
            // one step.
            if (transform.position == target.position)
            {
                target.position = (target.position == start) ? end : start;
            }
        }
    }
}
