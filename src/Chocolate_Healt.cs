/*
 * A pickup that, when touched by any of the three player tags, sends healt to that player's
 * setLifePlayer and removes itself.
 */
using UnityEngine;

public class Chocolate_Healt : MonoBehaviour
{
    public float healt;

    public void OnTriggerEnter2D(Collider2D collision){
        if(collision.tag == "PlayerIxmelix" || collision.tag == "PlayerQuararel" || collision.tag == "PlayerLorvilor"){
            collision.SendMessage("setLifePlayer",healt);
            Destroy(gameObject);
        }
    }
}
