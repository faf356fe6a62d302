/*
 * On start, calls Reaparecer on the scene's Ixmelix_Position.
 */
using UnityEngine;

public class Spawn_Ixmelix : MonoBehaviour
{
    private Ixmelix_Position dp;
    private void Start()
    {
        dp = FindObjectOfType<Ixmelix_Position>();
        dp.Reaparecer();
    }
}
