/*
 * Runs a ground enemy that patrols between "Turn" triggers, chases the player inside agroRange and
 * attacks inside agroAttack. Update picks the mode from the distance to player each frame.
 * FixedUpdate applies patrol velocity only while control is true, so chasing or attacking switches
 * patrol off and leaving agroRange switches it back on. player is hidden in the Inspector and set by
 * Enemy_Forward once a player comes within range; until then the enemy patrols.
 */
using System.Collections;
using UnityEngine;

public class Enemy_Move : MonoBehaviour
{
    public float speed;
    public float speed_forward;
    /// <summary>
    /// time_wait is how long each espera keeps the attack flag raised; time is a further realtime
    /// wait at the end of espera.
    /// </summary>
    public float time_wait;
    public float time;

    public float agroRange;
    public float agroAttack;
    [HideInInspector]
    public Transform player;

    private bool atacar = false;
    public float attackRange = 0.5f;
    public float dmg;
    public Transform attackPoint;
    public LayerMask enemyLayers;

    private bool derecha = false;
    /// <summary>
    /// Starting speed_forward, used by chase to restore it after espera zeroes it.
    /// </summary>
    private float speed_again;

    private Rigidbody2D rb2d;
    private Animator anim;

    private void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        speed_again = speed_forward;
    }
    private bool control = true;
    /// <summary>
    /// Blocks a second direction flip until a trigger is exited, so one entry into overlapping
    /// colliders flips direction once.
    /// </summary>
    private bool semaforo = true;
    private void Update()
    {
        anim.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
        anim.SetBool("Atack", atacar);

        if (player == null)
        {
            return;
        }
        float distance = Vector2.Distance(transform.position, player.position);

        // A distance exactly equal to agroRange or agroAttack matches no branch, so the previous
        // mode stays for that frame.
        if (distance < agroRange && distance > agroAttack)
        {
            atacar = false;
            chase();
        }
        else if (distance > agroRange)
        {
            stopChase();
        }
        else if (distance < agroAttack)
        {
            if (transform.position.x < player.position.x)
            {
                // A new espera starts on every frame the player stays in attack range.
                StartCoroutine(espera(time_wait, time));
                transform.localScale = new Vector3(1, 1, 1);
            }
            else if (transform.position.x > player.position.x)
            {
                StartCoroutine(espera(time_wait, time));
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
    }

    private void FixedUpdate()
    {
        if (control)
        {
            if (derecha)
            {
                // Patrol speed is scaled by the fixed step, so speed 100 at a 0.02 s step gives 2
                // units per second, while chase uses speed_forward unscaled.
                rb2d.velocity = new Vector2(speed * Time.fixedDeltaTime, rb2d.velocity.y);
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                rb2d.velocity = new Vector2(-speed * Time.fixedDeltaTime, rb2d.velocity.y);
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (semaforo)
        {
            if (collision.CompareTag("Turn"))
            {
                if (derecha)
                {
                    derecha = false;
                }
                else 
                {
                    derecha = true;
                }
            }
            // Any collider clears semaforo, even one without the "Turn" tag.
            semaforo = false;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        semaforo = true;
    }
    IEnumerator espera(float segundos, float segundos_2)
    {
        control = false;
        speed_forward = 0;
        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
        atacar = true;
        yield return new WaitForSeconds(segundos);
        atacar = false;
    
        yield return new WaitForSecondsRealtime(segundos_2);

    }

    private void Attack()
    {
        // Every collider on enemyLayers within attackRange of attackPoint loses dmg through
        // setVidaPlayer and is pushed away from this enemy's x through EnemyKnockBack.
        Collider2D[] hitPlayer = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);
        foreach (Collider2D player in hitPlayer)
        {
            player.SendMessage("setVidaPlayer", dmg);
            player.SendMessage("EnemyKnockBack", transform.position.x);
        }
    }
    private void OnDrawGizmosSelected()
    {
        if(attackPoint == null)
        {
            return;
        }
        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
        Gizmos.DrawWireSphere(transform.position, agroRange);
        Gizmos.DrawWireSphere(transform.position, agroAttack);
    }
    private void chase()
    {
        speed_forward = speed_again;

        // Turning patrol off keeps FixedUpdate from overwriting the chase velocity, which also
        // zeroes vertical speed.
        control = false;

        if (transform.position.x < player.position.x)
        {
            rb2d.velocity = new Vector2(speed_forward, 0);
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (transform.position.x > player.position.x)
        {
            rb2d.velocity = new Vector2(-speed_forward, 0);
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }
    private void stopChase()
    {
        control = true;
    }
}
