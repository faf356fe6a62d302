/*
 * Runs a second networked character built like the bullet-shooting one, but its attack drains a
 * continuous float gauge while K is held and spawns no projectile here. The owning client reads
 * input, moves the Rigidbody2D and shows the gauge on Dmg_Bar; health and respawn lives change
 * through the server, and a timed death routine respawns or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Mirror;

public class Net_Quararel_Controller : NetworkBehaviour
{
    public float speed;
    float speed_again;
    public float jumpForce;
    public float KnockBack;

    [SyncVar] public float vida;
    public float maxVida;
    public float time_Death;
    private Healt_Bar healtBar;

    /// <summary>
    /// The inspector value is replaced in Start by the bar found under the owner's canvas.
    /// </summary>
    public Dmg_Bar Dmg_Bar;
    [SyncVar] public float time_munition;
    /// <summary>
    /// Full gauge captured in Start; used as the bar maximum and as the refill value.
    /// </summary>
    float munition_save;

    [HideInInspector] public bool aire;
    [HideInInspector] public bool death;
    [HideInInspector] public bool atack;
    bool ammo = true;
    bool ammo_real = true;
    bool control = true;

    Rigidbody2D rb2d;
    Animator anim;
    SpriteRenderer spr;
    bool jump;

    Quararel_Position respawn;

    [SyncVar] public int respawnLife;
    private Text text;
    public string gameOverLevel;
    private GameObject camara;
    private GameObject canvas;
    /// <summary>
    /// Set when the death routine starts and cleared at its end, so one death starts one routine.
    /// </summary>
    private bool muriendo;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        spr = GetComponent<SpriteRenderer>();

        respawn = GetComponent<Quararel_Position>();

        speed_again = speed;
        munition_save = time_munition;

        // Only the owner finds the camera, the canvas tagged CanvasQuararel and its bars; other
        // instances keep them null.
        if (isLocalPlayer)
        {
            camara = GameObject.FindWithTag("MainCamera");
            camara.GetComponent<Camare_Follow>().Share(this.gameObject);

            canvas = GameObject.FindGameObjectWithTag("CanvasQuararel");
            canvas.GetComponent<Canvas>().enabled = true;
            healtBar = canvas.GetComponentInChildren<Healt_Bar>();
            Dmg_Bar = canvas.GetComponentInChildren<Dmg_Bar>();
            text = canvas.GetComponentInChildren<Text>();
            healtBar.SetMaxHealth(maxVida);
            Dmg_Bar.SetMaxDmg(munition_save);
        }
        vida = maxVida;
    }

    void Update()
    {
        if (isLocalPlayer)
        {
            anim.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
            anim.SetBool("Air", aire);
            anim.SetBool("Atack", atack);
            anim.SetBool("Death", death);
            anim.SetBool("Ammo", ammo);

            if (Input.GetKeyDown(KeyCode.W))
            {
                if (!aire)
                {
                    jump = true;
                }
            }
            // Held K drains 0.1 per frame while the gauge is positive, retriggering Atack each
            // frame; a gauge of 5 lasts about 50 frames.
            if (Input.GetKey(KeyCode.K))
            {
                if (time_munition > 0)
                {
                    anim.SetTrigger("Atack");
                    time_munition = time_munition - 0.1f;
                    Dmg_Bar.SetDmg(time_munition);
                }
            }
            if (Input.GetKeyDown(KeyCode.L) && ammo_real == false)
            {
                ammo = false;
                anim.SetTrigger("Ammo");
            }
            else if (Input.GetKeyUp(KeyCode.L) && ammo_real == false && !aire)
            {
                ammo_real = true;
                ammo = true;
                time_munition = munition_save;
                Dmg_Bar.SetDmg(time_munition);
            }

            // Recomputed after input each frame, so ammo_real follows what this frame's attack or
            // refill left.
            if (time_munition <= 0)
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
                StartCoroutine(muerte(time_Death));
            }

            text.text = respawnLife.ToString();
        }

    }

    /// <summary>
    /// Stops movement by clearing control, which FixedUpdate checks, and zeroing speed; ControlOf
    /// restores both.
    /// </summary>
    void ControlOn()
    {
        control = false;
        speed = 0;
    }

    void ControlOf()
    {
        control = true;
        speed = speed_again;
    }

    void FixedUpdate()
    {
        if (isLocalPlayer)
        {
            float x = Input.GetAxis("Horizontal");

            if (control)
            {
                // Facing only flips scale; no direction flag is kept, as no projectile side is
                // chosen here.
                if (x > 0.1f)
                {
                    transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else if (x < -0.1f)
                {
                    transform.localScale = new Vector3(-1f, 1f, 1f);
                }

                rb2d.velocity = new Vector2(Input.GetAxisRaw("Horizontal") * speed * Time.deltaTime, rb2d.velocity.y);

                if (jump)
                {
                    rb2d.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
                    jump = false;
                }
            }
        }
    }

    public void EnemyKnockBack(float enemyPosX)
    {
        // Positive side means the enemy is to the right, so the impulse goes left and up, away
        // from it.
        float side = Mathf.Sign(enemyPosX - transform.position.x);
        rb2d.AddForce(Vector2.left * KnockBack * side, ForceMode2D.Impulse);
        rb2d.AddForce(Vector2.up * KnockBack, ForceMode2D.Impulse);
        control = false;
        Invoke("EnableControl", 0.5f);

        spr.color = Color.red;
    }

    void EnableControl()
    {
        control = true;
        spr.color = Color.white;
    }

    public void setVidaPlayer(float dmg)
    {
        // Health changes only on the server, and the SyncVar carries it to clients.
        if (isServer)
        {
            vida -= dmg;
            if (isLocalPlayer)
            {
                healtBar.SetLife(vida);
            }

            RpcSetVidaPlayer(dmg);
        }
    }

    [ClientRpc]
    void RpcSetVidaPlayer(float dmg)
    {
        // this hook is invoked on all clients, server & host too!
        Debug.Log("Daño recibido:" + dmg);
    }

    public void setLifePlayer(float life)
    {
        if (isServer)
        {
            // Overheal is clipped: vida 95 plus 10 with maxVida 100 ends at 100.
            vida += life;

            if (vida > maxVida)
            {
                vida = maxVida;
            }
            if (isLocalPlayer)
            {
                healtBar.SetLife(vida);
            }

            RpcSetLifePlayer(life);
        }
    }

    [ClientRpc]
    void RpcSetLifePlayer(float life)
    {
        // this hook is invoked on all clients, server & host too!
        Debug.Log("Daño curado:" + life);
    }

    IEnumerator muerte(float segundos)
    {
        spr.color = Color.white;
        yield return new WaitForSeconds(segundos);
        // After the delay, zero lives destroys the object on the server and loads gameOverLevel;
        // otherwise respawn happens only if vida is still depleted.
        if (respawnLife <= 0)
        {
            CmdDestroy();
            SceneManager.LoadScene(gameOverLevel);
        }
        else if (respawnLife > 0 && vida <= 0)
        {
            respawn.Reaparecer();
            // Set locally so Update and the bar see full health at once, before CmdReaparecer sets
            // it on the server and spends a life.
            vida = maxVida;
            healtBar.SetLife(vida);
            CmdReaparecer();
        }
        muriendo = false;
    }

    [Command]
    void CmdReaparecer()
    {
        vida = maxVida;
        respawnLife = respawnLife - 1;
    }

    [Command]
    void CmdDestroy()
    {
        Destroy(gameObject);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "MuerteCaida")
        {
            setVidaPlayer(maxVida);
        }
    }

    public void setRespawnLife(int num)
    {
        respawnLife += num;
    }
}
