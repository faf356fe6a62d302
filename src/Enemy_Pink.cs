/*
 * Runs an enemy that patrols between "Turn" triggers until the player comes within agroRange. It
 * then stops, faces the player and raises the "Atack" animator flag. FixedUpdate moves it only
 * while control is true: chase clears control and zeroes speed, and stopChase restores both,
 * taking speed from speed_again. AttackEvent spawns Bullet on the side given by derecha.
 */
using UnityEngine;

public class Enemy_Pink : MonoBehaviour
{
    public float speed;
    public Transform player;
    public float agroRange;
    public GameObject LaunchPoint;
    public GameObject LaunchPoint_2;
    public GameObject Bullet;

    private bool atacar = false;

    private bool derecha = true;

    /// <summary>
    /// Starting speed saved in Start, because chase overwrites speed with 0.
    /// </summary>
    private float speed_again;

    private Rigidbody2D rb2d;
    private Animator anim;

    private void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        speed_again = speed;
    }
    private bool control = true;
    /// <summary>
    /// Blocks a second direction flip until a trigger is exited.
    /// </summary>
    private bool semaforo = true;
    private void Update()
    {
        anim.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
        anim.SetBool("Atack", atacar);

        float distance = Vector2.Distance(transform.position, player.position);

        if (distance < agroRange)
        {
            chase();
        }
        else
        {
            stopChase();
        }
    }

    private void FixedUpdate()
    {   
        if (control)
        {
            if (derecha)
            {
                rb2d.velocity = new Vector2(speed* Time.fixedDeltaTime, rb2d.velocity.y);
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                rb2d.velocity = new Vector2(-speed* Time.fixedDeltaTime, rb2d.velocity.y);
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
            semaforo = false;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        semaforo = true;
    }
    private void AttackEvent()
    {
        // derecha follows the player's side while in range, so a player to the right gets a bullet
        // from LaunchPoint and one to the left from LaunchPoint_2.
        if (derecha)
        {
            Instantiate(Bullet, LaunchPoint.transform.position, LaunchPoint.transform.rotation);
        }
        else
        {
            Instantiate(Bullet, LaunchPoint_2.transform.position, LaunchPoint_2.transform.rotation);
        }
    }
    private void chase()
    {
        rb2d.velocity = new Vector2(0, rb2d.velocity.y);
        if (transform.position.x < player.position.x)
        {
            speed = 0;
            control = false;
            atacar = true;
            transform.localScale = new Vector3(1, 1, 1);
            // Setting derecha here also decides which way patrol resumes once the player leaves
            // range.
            derecha = true;
        }
        else if (transform.position.x > player.position.x)
        {
            speed = 0;
            control = false;
            atacar = true;
            transform.localScale = new Vector3(-1, 1, 1);
            derecha = false;
        }
    }
    private void stopChase()
    {
        control = true;
        atacar = false;
        speed = speed_again;
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, agroRange);
    }
}
