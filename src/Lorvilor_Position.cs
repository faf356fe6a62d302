/*
 * Moves the character to the GameMaster's Lorvilor checkpoint on start and again whenever
 * Reaparecer is called during respawn.
 */
using UnityEngine;

public class Lorvilor_Position : MonoBehaviour
{
    private GameMaster gm;
    private void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
        transform.position = gm.lastCheckPointPosLorvilor;
    }

    public void Reaparecer(){
        transform.position = gm.lastCheckPointPosLorvilor;
    }
}
