/*
 * Moves a 2D character from keyboard input and drives its Animator. Update passes speed, air,
 * attack and death values to the Animator, reads the W and K keys, and queues a jump. FixedUpdate
 * then applies facing, horizontal velocity and the queued jump to the Rigidbody2D, but only while
 * control is true. Once vida is zero or below, the object is destroyed after time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public float jumpForce = 6.5f;
    public float speed;
    public float attackRange = 0.5f;
    public float KnockBack;
    public float vida;
    public float time;
    public float dmgLorvilor;
    [HideInInspector] public bool aire;
    [HideInInspector] public bool death;
    [HideInInspector] public bool atack;
    public Transform attackPoint;
    public LayerMask enemyLayers;


    public GameObject LaunchPoint;
    public GameObject LaunchPoint_2;
    public GameObject Bullet;
    private bool control = true;
    private bool derecha = true;
    private Rigidbody2D rb2d;
    private Animator anim;
    private bool jump;
    public int personajeIndex;
    private float speed_again;

    private void Start()
    {
        // Nos guardamos una referencia a los componentes que utilizaremos
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        // Keeps the starting speed so ControlOf can restore it after ControlOn sets speed to 0.
        speed_again = speed;
    }

    private void Update()
    {
        // Hay que cambiar la velocidad en la animación
        anim.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
        anim.SetBool("Air", aire);
        anim.SetBool("Atack", atack);
        anim.SetBool("Death", death);

        //salto
        if (Input.GetKeyDown(KeyCode.W))
        {
            // Only a press while grounded (aire false) queues a jump. The flag waits for
            // FixedUpdate so the impulse is applied on a physics step.
            if (!aire) jump = true;
        }

        //saber el estado del personaje
        AnimatorStateInfo currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
        bool isAtack = currentBaseState.IsName("Atack");

        //Lógica de ataque
        switch (personajeIndex)
        {
            // Index 0 ignores K while layer 0 is already in the Atack state, index 1 fires on
            // every press, and index 2 sets the trigger on every frame K is held. Any other index
            // never attacks.
            case 0:
                if (Input.GetKeyDown(KeyCode.K) && !isAtack)
                {
                    anim.SetTrigger("Atack");
                }

                break;
            case 1:
                if (Input.GetKeyDown(KeyCode.K))
                {
                    anim.SetTrigger("Atack");
                }

                break;
            case 2:
                if (Input.GetKey(KeyCode.K))
                {
                    anim.SetTrigger("Atack");
                }

                break;
        }

        //Lógica de muerte
        if (vida <= 0)
        {
            anim.SetTrigger("Death");
            StartCoroutine(muerte(time));
        }
    }

    private void AnimationEvent()
    {
        // derecha holds the last facing set in FixedUpdate, so the bullet spawns at LaunchPoint
        // when facing right and at LaunchPoint_2 when facing left.
        if (derecha)
            Instantiate(Bullet, LaunchPoint.transform.position, LaunchPoint.transform.rotation);

        else if (!derecha)
            Instantiate(Bullet, LaunchPoint_2.transform.position, LaunchPoint_2.transform.rotation);
    }

    private void Attack()
    {
        // Every collider on enemyLayers within attackRange of attackPoint (0.5 units by default)
        // is sent setVida with dmgLorvilor, by name.
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);

        foreach (Collider2D enemy in hitEnemies)
        {
            enemy.SendMessage("setVida", dmgLorvilor);
        }
    }

    private void AttackQuararel()
    {
    }
    
    private void ControlOn()
    {
        control = false;
        speed = 0;
    }

    private void ControlOf()
    {
        control = true;
        speed = speed_again;
    }

    private void FixedUpdate()
    {
        float h = Input.GetAxis("Horizontal");

        if (control)
        {
            if (h > 0.1f)
            {
                // The 0.1 dead zone leaves facing unchanged for small axis values. Flipping
                // localScale x mirrors the sprite and its child transforms.
                transform.localScale = new Vector3(1f, 1f, 1f);
                derecha = true;
            }
            else if (h < -0.1f)
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
                derecha = false;
            }

            // Only x is replaced, and keeping the current y velocity leaves gravity and jump
            // impulses intact. For example, raw axis 1, speed 300 and a 0.02 s step give an x
            // velocity of 6.
            rb2d.velocity = new Vector2(Input.GetAxisRaw("Horizontal") * speed * Time.deltaTime, rb2d.velocity.y);

            if (jump == true)
            {
                rb2d.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
                jump = false;
            }
        }
    }

    public void EnemyKnockBack(float enemyPosX)
{
    // Se mueve hacia donde lo ha impactado
    rb2d.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
    // With the enemy to the right, side is 1 and the force points left, away from it. Mathf.Sign
    // returns 1 when the two positions are equal.
    float side = Mathf.Sign(enemyPosX - transform.position.x);
    rb2d.AddForce(Vector2.left * KnockBack * side, ForceMode2D.Impulse);

    // Paralizamos al jugador para q no se pueda mover
    control = false;
    Invoke("EnableControl", 0.7f);
    
}

    private void EnableControl()
    {
        control = true;
    }

    private void OnDrawGizmosSelected()
    {
        if (attackPoint == null)
            return;

        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }

    private void setVidaPlayer(float dmg)
    {
        vida = vida - dmg;
    }

    IEnumerator muerte(float segundos)
    {
        yield return new WaitForSeconds(segundos);
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }
}
