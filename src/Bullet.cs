/*
 * Moves a fired projectile each frame along a path chosen by its two flags and removes it
 * TimeDeath seconds after it starts. On any collision it removes itself and sends dmg by message
 * to an Enemy-tagged object or to a player, depending on which side fired it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float dmg;
    public float Speed = 4; //Velocidad
    public float TimeDeath = 2;
    public bool enemigo;
    public bool lorvilor;


    private void Update()
    {
        // Enemy shots move along local x, player shots also drop along local y, and lorvilor
        // overrides both with a straight move up local y. At Speed 4 each path covers 8 units per
        // second.
        if(enemigo == true && lorvilor == false){
            transform.Translate(Speed * Time.deltaTime*2, 0f, 0f);
        }
        else if(enemigo == false && lorvilor == false){
            transform.Translate(Speed * Time.deltaTime*2, (-Speed * Time.deltaTime*2), 0f);
        }
        else if (lorvilor == true)
        {
            transform.Translate(0f, Speed * Time.deltaTime * 2, 0f);
        }

        Destroy(gameObject, TimeDeath);

    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Destroy only takes effect after this callback, so the damage messages below are still
        // sent.
        Destroy(gameObject);

            
        if (col.gameObject.tag == "Enemy" && enemigo == false)
        {
            col.gameObject.SendMessage("setVida", dmg);
        }

        if (col.gameObject.tag == "PlayerIxmelix" || col.gameObject.tag == "PlayerQuararel" || col.gameObject.tag == "PlayerLorvilor")
        {
            if (enemigo == true)
            {
                col.gameObject.SendMessage("setVidaPlayer", dmg);
            }
        }


    }
}
