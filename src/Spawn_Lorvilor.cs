/*
 * On start, calls Reaparecer on the scene's Lorvilor_Position.
 */
using UnityEngine;

public class Spawn_Lorvilor : MonoBehaviour
{
    private Lorvilor_Position respawn;
    private void Start()
    {
        respawn = FindObjectOfType<Lorvilor_Position>();
        respawn.Reaparecer();
    }
}
