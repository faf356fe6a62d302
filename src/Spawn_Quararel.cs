/*
 * On start, moves the Quararel player to its stored checkpoint through
 * Quararel_Position.Reaparecer.
 */
using UnityEngine;

public class Spawn_Quararel : MonoBehaviour
{
    private Quararel_Position respawn;
    private void Start()
    {
        respawn = FindObjectOfType<Quararel_Position>();
        respawn.Reaparecer();
    }
}
