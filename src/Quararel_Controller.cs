/*
 * Controls the Quararel player: movement, jumping, an attack held on K that drains ammo shown on
 * Dmg_Bar, and reloading on L. It also handles damage and healing shown on healtBar, knockback
 * from enemies, and death. Update reads input and feeds the animator. FixedUpdate applies velocity
 * and any pending jump only while control is true, and knockback and ControlOn take control away.
 * On death the player returns to the checkpoint kept by Quararel_Position while respawnLife is
 * above zero, and gameOverLevel loads otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Quararel_Controller : MonoBehaviour
{    
    /// <summary>
    /// Velocity is the raw axis times speed times the step length, so speed 300 at a 0.02 s step
    /// gives 6 units per second.
    /// </summary>
    public float speed;
    private float speed_again;
    public float jumpForce;
    public float KnockBack;

    private float vida;
    public float maxVida;
    public float time_Death;

    public Healt_Bar healtBar;

    public Healt_Bar Dmg_Bar;
    public float dmgQuararel;
    public float time_munition;
    /// <summary>
    /// Full ammo amount, kept so a reload can refill time_munition.
    /// </summary>
    private float munition_save;
    [HideInInspector]
    public bool aire = false;
    [HideInInspector]
    public bool death = false;
    [HideInInspector]
    public bool atack = false;
    

    private bool control = true;

    private bool ammo = true;
    /// <summary>
    /// Recomputed every frame from time_munition: true while ammo remains. ammo only drives the
    /// "Ammo" animator flag during a reload.
    /// </summary>
    private bool ammo_real = true;
     
    private Rigidbody2D rb2d;
    private Animator anim;
    private SpriteRenderer spr;
    private bool jump = false;
    private Quararel_Position respawn;


    public int respawnLife;

    public Text text;

    public string gameOverLevel;
    private bool muriendo;
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        spr = GetComponent<SpriteRenderer>();
        respawn = GetComponent<Quararel_Position>();
        
        speed_again = speed;
        munition_save = time_munition;

        vida = maxVida;
        healtBar.SetMaxHealth(maxVida);
        Dmg_Bar.SetMaxHealth(munition_save);
    }

    void Update()
    {
        anim.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
        anim.SetBool("Air", aire);
        anim.SetBool("Atack", atack);
        anim.SetBool("Death", death);
        anim.SetBool("Ammo", ammo);
        
        if (Input.GetKeyDown(KeyCode.W) && !aire)
        {
            jump = true;
        }
        // Drains 0.1 per rendered frame while K is held, so a load of 10 lasts about 100 frames
        // whatever the frame rate.
        if (Input.GetKey(KeyCode.K) && time_munition >0)
        {
            anim.SetTrigger("Atack");
            time_munition -= 0.1f;
            Dmg_Bar.SetLife(time_munition);
        }

        // A reload needs an empty load: pressing L starts the animation, and releasing it refills
        // to munition_save, but only on the ground.
        if (Input.GetKeyDown(KeyCode.L) && !ammo_real)
        {
            ammo = false;
            anim.SetTrigger("Ammo");
        }
        else if (Input.GetKeyUp(KeyCode.L) && !ammo_real && !aire)
        {
            ammo_real = true;
            ammo = true;
            time_munition = munition_save;
            Dmg_Bar.SetLife(time_munition);
        }
        if(time_munition <= 0)
        {
            ammo_real = false;
        }
        else
        {
            ammo_real = true;
        }

        //muerte
        if(vida <= 0 && !muriendo)
        {
            // muriendo keeps to one muerte coroutine until it has ended.
            muriendo = true;
            anim.SetTrigger("Death");
            StartCoroutine(muerte(time_Death));
        } 
        text.text = respawnLife.ToString();

    }
    /// <summary>
    /// Takes movement away and zeroes speed; ControlOf restores both, taking speed from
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
        float movement = Input.GetAxis("Horizontal");
        if (control)
        {
            // The 0.1 dead zone on the smoothed axis keeps the facing unchanged while input eases
            // back to zero.
            if (movement > 0.1f)
            {
                transform.localScale = new Vector3(1f, 1, 1);
            }
            else if (movement < -0.1f)
            {
                transform.localScale = new Vector3(-1f, 1, 1);
            }
            rb2d.velocity = new Vector2(Input.GetAxisRaw("Horizontal") * speed * Time.deltaTime, rb2d.velocity.y);
            // A W press made while control is off stays pending and fires once control returns.
            if (jump)
            {
                rb2d.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
                jump = false;
            }
        }
    }
    public void EnemyKnockBack(float enemyPosX)
    {
        // side is +1 when the enemy is to the right: enemy x 5 and player x 3 give side 1, so the
        // push goes left, away from the enemy.
        float side = Mathf.Sign(enemyPosX - transform.position.x);

        rb2d.AddForce(Vector2.left * KnockBack * side, ForceMode2D.Impulse);

        rb2d.AddForce(Vector2.up * KnockBack, ForceMode2D.Impulse);

        control = false;
        Invoke("EnableControl", 0.5f);
        spr.color = Color.red;
    }

    private void EnableControl()
    {
        control = true;
        spr.color = Color.white;
    }
    public void setVidaPlayer(float dmg)
    {
        // No lower clamp here; Update treats vida at or below zero as death.
        vida -= dmg;
        healtBar.SetLife(vida);
    }
    public void setLifePlayer(float life)
    {
        vida += life;
        // Healing 20 at vida 90 with maxVida 100 is clamped to 100.
        if (vida > maxVida)
        {
            vida = maxVida;
        }

        healtBar.SetLife(vida);
    }
    IEnumerator muerte(float segundos)
    {
        spr.color = Color.white;
        yield return new WaitForSeconds(segundos);
        // With no lives left the player is destroyed and gameOverLevel loads. Otherwise the player
        // returns to the checkpoint with full health and one life fewer.
        if(respawnLife <= 0)
        {
            Destroy(gameObject);
            SceneManager.LoadScene(gameOverLevel);
        }
        else if(respawnLife > 0 && vida <= 0)
        {
            respawn.Reaparecer();
            vida = maxVida;
            healtBar.SetLife(vida);
            respawnLife -= 1 ;
        }
        muriendo = false;
    }
    
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "MuerteCaida")
        {
            // Damage equal to maxVida takes any vida up to maxVida to zero or below, which starts
            // the death path.
            setVidaPlayer(maxVida);
        }
    }

    public void setRespawnLife(int num)
    {
        respawnLife += num;
    }
}
