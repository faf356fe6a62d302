/*
 * On start, calls Reaparecer on the scene's Ixmelix_Position.
 */
using UnityEngine;

public class Spawn_Ixmelix : MonoBehaviour
{
    private Ixmelix_Position respawn;
    private void Start()
    {
        respawn = FindObjectOfType<Ixmelix_Position>();
        respawn.Reaparecer();
    }
}
