/*
 * Drives the Ixmelix character. Update reads keys, feeds animator parameters, spends ammo and
 * starts death, while FixedUpdate applies horizontal velocity and queued jumps. Bullets are
 * spawned by AnimationEvent, and ControlOn/ControlOf lock and unlock movement. Health changes
 * arrive through setVidaPlayer, setLifePlayer and EnemyKnockBack. The muerte coroutine either
 * respawns the character at the checkpoint held by Ixmelix_Position or loads gameOverLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ixmelix_Controller : MonoBehaviour
{


    public float speed;
    /// <summary>
    /// A copy of speed taken in Start, so ControlOf can restore it after ControlOn sets speed to
    /// zero.
    /// </summary>
    private float speed_again;
    public float jumpForce;
    public GameObject LaunchPoint;
    public GameObject LaunchPoint_2;
    public GameObject Bullet;

    //Jump & Attack
    public float KnockBack;

    //Vida
    private float vida;
    public float maxVida;
    public float time_death;
    public Healt_Bar healtBar;

    //Ammo
    public int municion;
    /// <summary>
    /// Starting ammo, put back into municion when L is released after the ammo has run out.
    /// </summary>
    private int munition_save;
    public Text contador;

    /// <summary>
    /// aire is written by Check_Ground_D on a child collider. While it is true, jumping and
    /// attacking are refused.
    /// </summary>
    [HideInInspector] public bool aire;
    [HideInInspector] public bool death;
    [HideInInspector] public bool atack;

    private bool ammo = true; //Arma actual (True = Arco , False = Escopeta)
    private bool ammo_real = true;
    private bool control = true;//Control de Movimiento
    private bool derecha = true;//Dirección del Player

    private Rigidbody2D rb2d;
    private Animator anim;
    private SpriteRenderer spr;

    /// <summary>
    /// Set in Update when W is pressed and consumed in FixedUpdate, so the jump impulse is applied
    /// once, on a physics step.
    /// </summary>
    private bool jump;
    
    private Ixmelix_Position respawn;
    public int respawnLife;
    public Text text;
    public string gameOverLevel;
    /// <summary>
    /// Prevents muerte from being started again on every frame of the death delay; it is cleared at
    /// the end of muerte.
    /// </summary>
    private bool muriendo;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        spr = GetComponent<SpriteRenderer>();
        respawn = GetComponent<Ixmelix_Position>();

        speed_again = speed;
        munition_save = municion;

        vida = maxVida;
        healtBar.SetMaxHealth(maxVida);
    }

    private void Update()
    {
        contador.text = "X " + municion.ToString();
        anim.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
        anim.SetBool("Air", aire);
        anim.SetBool("Atack", atack);
        anim.SetBool("Death", death);
        anim.SetBool("Ammo", ammo);

        if (Input.GetKeyDown(KeyCode.W) && !aire)
        {
            jump = true;
        }

        AnimatorStateInfo currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
        bool isAtack = currentBaseState.IsName("Atack");

        // Shooting requires a K press, no Atack state already playing, ammo left, zero horizontal
        // velocity and being grounded. Only the ammo is spent here; the bullet comes later from
        // AnimationEvent.
        if (Input.GetKeyDown(KeyCode.K) && !isAtack && municion != 0 && rb2d.velocity.x == 0 && !aire)
        {
            anim.SetTrigger("Atack");
            municion--;
        }


        if (Input.GetKeyDown(KeyCode.L) && ammo_real == false)//Toogle Arma True
        {
            // L only responds once ammo_real is false, which happens when ammo is at 0. For
            // example, with munition_save at 5 and the ammo spent, holding and then releasing L
            // brings municion back to 5. Pressing L with ammo left does nothing.
            ammo = false;
            anim.SetTrigger("Ammo");
        }
        else if (Input.GetKeyUp(KeyCode.L) && ammo_real == false) //Toggle Arma False
        {
            ammo_real = true;
            ammo = true;

            municion = munition_save;
        }

        // Recomputed after the L handling on every frame, so it gates the L input on the next
        // frame.
        if (municion <= 0)
        {
            ammo_real = false;
        }
        else
        {
            ammo_real = true;
        }

        if (vida <= 0 && !muriendo)
        {
            muriendo = true;
            anim.SetTrigger("Death");
            StartCoroutine(muerte(time_death));
        }

        text.text = respawnLife.ToString();
        
    }

    /// <summary>
    /// Called from the attack animation. It spawns the bullet at LaunchPoint_2 when facing left and
    /// at LaunchPoint otherwise.
    /// </summary>
    private void AnimationEvent()
    {
        if (!derecha)
        {
            Instantiate(this.Bullet, LaunchPoint_2.transform.position, LaunchPoint_2.transform.rotation);
        }
        else
        {
            Instantiate(this.Bullet, LaunchPoint.transform.position, LaunchPoint.transform.rotation);
        }
    }
    /// <summary>
    /// ControlOn blocks movement input and zeroes speed; ControlOf re-enables movement and restores
    /// speed_again.
    /// </summary>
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
        // The smoothed axis only decides facing, beyond ±0.1. Velocity uses the raw axis, so it
        // responds at once.
        float move = Input.GetAxis("Horizontal");
        if (control == true)
        {
            if (move > 0.1f)
            {
                transform.localScale = new Vector3(1, 1, 1);
                derecha = true;
            }
            else if (move < -0.1f)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                derecha = false;
            }
            // Speed is scaled by Time.deltaTime. For example, speed 300 with the default 0.02 s
            // fixed step gives 6 units per second, while vertical velocity is kept as it is.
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
        // side is 1 when the enemy is at or to the right of the player, so the push goes left. For
        // example, an enemy at x 5 and a player at x 3 give side 1, producing a leftward impulse
        // plus an upward impulse, each of size KnockBack.
        float side = Mathf.Sign(enemyPosX - transform.position.x);
        rb2d.AddForce(Vector2.left * KnockBack * side, ForceMode2D.Impulse);
        rb2d.AddForce(Vector2.up * KnockBack, ForceMode2D.Impulse);

        control = false;

        // Input stays off for 0.5 s with the sprite tinted red; EnableControl undoes both.
        Invoke("EnableControl", 0.5f);
        spr.color = Color.red;
    }
    private void EnableControl()
    {
        control = true;
        spr.color = Color.white;
    }

    /// <summary>
    /// vida can go below zero; Update detects this on its next run and starts death.
    /// </summary>
    public void setVidaPlayer(float dmg)
    {
        vida -= dmg;
        healtBar.SetLife(vida);
    }

    /// <summary>
    /// Healing is capped at maxVida. For example, vida 80, maxVida 100 and life 30 give 100.
    /// </summary>
    public void setLifePlayer(float life)
    {
        vida += life;
        if (vida > maxVida)
        {
            vida = maxVida;
        }
        healtBar.SetLife(vida);
    }

    /// <summary>
    /// With no respawn lives left, the object is destroyed and the game-over scene loads.
    /// Otherwise, if health is still at or below zero, the character returns to the checkpoint at
    /// full health and loses one life. muriendo is cleared in both cases.
    /// </summary>
    IEnumerator muerte(float segundos)
    {
        spr.color = Color.white;
        yield return new WaitForSeconds(segundos);
        if(respawnLife <= 0){
            Destroy(gameObject);
            SceneManager.LoadScene(gameOverLevel);
        }
        else if(respawnLife > 0 && vida <= 0){
            respawn.Reaparecer();
            vida = maxVida;
            healtBar.SetLife(vida);
            respawnLife--;
        }
        muriendo = false;
    }

    //Funcion para evitar el caerse del mapa y seguir vivo

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "MuerteCaida"){
            // Damage equal to maxVida takes any health to zero or below, so the normal death path
            // runs.
            setVidaPlayer(maxVida);
        }
        
    }
    //-------------------------------


    //FUNCIÓN PARA EL PLAYER (VIDAS)

    public void setRespawnLife(int num){
        // num is added as given, so a negative value removes lives.
        respawnLife += num;
    }

    
}
