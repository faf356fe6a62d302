/*
 * Places the character at the GameMaster's stored Ixmelix checkpoint on start, and again whenever
 * Reaparecer is called to respawn it.
 */
using UnityEngine;


public class Ixmelix_Position : MonoBehaviour
{
    private GameMaster gm;
    private void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
        transform.position = gm.lastCheckPointPosIxmelix;
    }

    public void Reaparecer(){
        transform.position = gm.lastCheckPointPosIxmelix;
    }
}
