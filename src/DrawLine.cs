/*
 * An editor aid that draws a cyan line between from and to while the object is selected and both
 * are set.
 */
using UnityEngine;

public class DrawLine : MonoBehaviour
{
    public Transform from;
    public Transform to;

    private void OnDrawGizmosSelected()
    {
        if (from != null && to != null )
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(from.position, to.position);
        }
    }
}
