/*
 * On start, moves the Quararel player to its stored checkpoint through
 * Quararel_Position.Reaparecer.
 */
using UnityEngine;

public class Spawn_Quararel : MonoBehaviour
{
    private Quararel_Position jp;
    private void Start()
    {
        jp = FindObjectOfType<Quararel_Position>();
        jp.Reaparecer();
    }
}
