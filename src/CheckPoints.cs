/*
 * A trigger that stores its own position in GameMaster as the last checkpoint of whichever of the
 * three player tags touches it.
 */
using UnityEngine;

public class CheckPoints : MonoBehaviour
{
    private GameMaster gm;
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
    }

    /// <summary>
    /// Only the touching character's checkpoint changes; the other two keep their values.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerLorvilor"))
        {
            gm.lastCheckPointPosLorvilor = transform.position;
        }
        else if (other.CompareTag("PlayerIxmelix"))
        {
            gm.lastCheckPointPosIxmelix = transform.position;
        }
        else if (other.CompareTag("PlayerQuararel"))
        {
            gm.lastCheckPointPosQuararel = transform.position;
        }
       
    }
}
