/*
 * On start, calls Reaparecer on the scene's Lorvilor_Position.
 */
using UnityEngine;

public class Spawn_Lorvilor : MonoBehaviour
{
    private Lorvilor_Position ap;
    private void Start()
    {
        ap = FindObjectOfType<Lorvilor_Position>();
        ap.Reaparecer();
    }
}
