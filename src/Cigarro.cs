/*
 * A pickup that adds num lives to any of the three players through setRespawnLife and then
 * destroys itself.
 */
using UnityEngine;

public class Cigarro : MonoBehaviour
{
    public int num;
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "PlayerIxmelix" || collision.tag == "PlayerQuararel")
        {
            collision.SendMessage("setRespawnLife", num);
            Destroy(gameObject);
        }
        else if(collision.tag == "PlayerLorvilor")
        {
            collision.SendMessage("setRespawnLife", num);
            Destroy(gameObject);
        }
    }
}
