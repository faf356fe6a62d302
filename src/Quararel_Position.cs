/*
 * Places the Quararel player at the GameMaster's stored Quararel checkpoint on start and whenever
 * Reaparecer is called, finding GameMaster by the "GM" tag.
 */
using UnityEngine;

public class Quararel_Position : MonoBehaviour
{
    private GameMaster gm;

    private void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
        transform.position = gm.lastCheckPointPosQuararel;
    }

    public void Reaparecer()
    {
        transform.position = gm.lastCheckPointPosQuararel;
    }
}
