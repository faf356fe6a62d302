/*
 * Networked player controller built on Mirror. Only the local player's instance reads input:
 * Update latches jump, attack and throw keys and watches for death, and FixedUpdate applies
 * movement. Damage, projectile spawning, destruction and respawn bookkeeping run on the server
 * through Commands, and the SyncVars vida and respawnLife carry the results back. When health runs
 * out, the muerte coroutine either respawns the player, spending one respawnLife, or destroys the
 * player and loads gameOverLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mirror;

public class Net_Lorvilor_Controller : NetworkBehaviour
{
    public float speed;
    /// <summary>
    /// Holds the configured speed, so ControlOf can restore it after ControlOn sets speed to zero.
    /// </summary>
    private float speed_again;
    public float jumpForce;
    public float KnockBack;
    [SyncVar]
    public float vida;
    public float maxVida;
    public float time_death;
    private Healt_Bar healtBar;
    public float dmgLorvilor;
    private Lorvilor_Throw butano;


    [HideInInspector]
    public bool aire;
    [HideInInspector]
    public bool death;
    [HideInInspector]
    public bool atack;
  
    public GameObject Bullet;
    public GameObject LaunchPoint;
    public GameObject LaunchPoint_2;

    //Ataque
    public Transform attackPoint;
    public float attackRange = 0.5f;
    public LayerMask enemyLayers;

    /// <summary>
    /// Gates movement in FixedUpdate. ControlOn and EnemyKnockBack clear it, and ControlOf and
    /// EnableControl set it again.
    /// </summary>
    private bool control = true;
    /// <summary>
    /// Facing flag. It is not synced, so ThrowEvent sends it to the server to pick the launch
    /// point.
    /// </summary>
    private bool derecha = true;

    private Rigidbody2D rb2d;
    private Animator anim;
    private SpriteRenderer spr;
    private bool jump;
    private Lorvilor_Position respawn;
    [SyncVar]
    public int respawnLife;

    private Text text;

    public string gameOverLevel;
    private GameObject camara;        
    private GameObject canvas;                                   
    /// <summary>
    /// Keeps Update from starting muerte again on every frame while vida stays at or below zero.
    /// </summary>
    private bool muriendo;


    // Use this for initialization
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        spr = GetComponent<SpriteRenderer>();
        butano = GetComponent<Lorvilor_Throw>();
        respawn = GetComponent<Lorvilor_Position>();

        speed_again = speed;
        // Only the local instance binds the camera and the CanvasLorvilor UI. On other instances
        // healtBar and text stay null, so their uses are guarded by isLocalPlayer.
        if (isLocalPlayer)                       
        {               
            camara = GameObject.FindWithTag("MainCamera");
            camara.GetComponent<Camare_Follow>().Share(gameObject);
            canvas = GameObject.FindGameObjectWithTag("CanvasLorvilor");
            canvas.GetComponent<Canvas>().enabled = true;
            healtBar = canvas.GetComponentInChildren<Healt_Bar>();
            text = canvas.GetComponentInChildren<Text>();
            healtBar.SetMaxHealth(maxVida);                           
        }
        vida = maxVida;

    }

    // Update is called once per frame

    void Update()
    {
        if (isLocalPlayer)
        {
            anim.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
            anim.SetBool("Air", aire);
            anim.SetBool("Atack", atack);
            anim.SetBool("Death", death);

            if (Input.GetKeyDown(KeyCode.W) && !aire)
            {                               
                // The key press is latched here and used up in FixedUpdate, because key-down is
                // read per frame while physics runs on its own step.
                jump = true;
            }

            if (Input.GetKeyDown(KeyCode.K))
            {
                anim.SetTrigger("Atack");
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                // While the throw is not loaded, pressing L starts the aura. Once it is loaded,
                // pressing L runs LoadRun instead, and releasing L stops the aura.
                if (!butano.IsLoaded())
                {
                    butano.AuraStart();
                }
                else if (butano.IsLoaded())
                {
                    butano.LoadRun();
                }
            }
            else if (Input.GetKeyUp(KeyCode.L))
            {                
                butano.AuraStop();
            }
            if (vida <= 0 && !muriendo)
            {
                muriendo = true;
                anim.SetTrigger("Death");
                StartCoroutine(muerte(time_death));
            }  
            // Shows the synced respawnLife count.
            text.text = respawnLife.ToString();
        }        
    }

    void ThrowEvent()
    {
        CmdThrowEvent(derecha);
        butano.LoadStop();
    }

    [Command]
    void CmdThrowEvent(bool derechaCliente)
    {
        if (derechaCliente)
            NetworkServer.Spawn(Instantiate(Bullet, LaunchPoint.transform.position, LaunchPoint.transform.rotation));
        else
            NetworkServer.Spawn(Instantiate(Bullet, LaunchPoint_2.transform.position, LaunchPoint_2.transform.rotation));
    }

    void Attack()
    {        
        CmdAttack();
    }

    [Command]
    void CmdAttack()
    {
        // The hit test runs on the server. Each collider in range is sent setVida with
        // dmgLorvilor.
        Collider2D[] enemies = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);       

        foreach (Collider2D enemy in enemies)
        {
            // Hacer daño a los enemigos
            enemy.SendMessage("setVida", dmgLorvilor);
        }
    }

    void ControlOn()
    {
        control = false;
        // ControlOn clears control and sets speed to zero. ControlOf restores both.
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
            float h = Input.GetAxis("Horizontal");
            if (control)
            {
                if (h > 0.1f)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                    derecha = true;
                }
                else if (h < -0.1f)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                    derecha = false;
                }
                // The raw axis sets horizontal velocity and keeps vertical velocity. For example,
                // speed 300 with a 0.02 s fixed step gives 6 units per second. Facing uses the
                // smoothed axis with a 0.1 dead zone, so small input leaves the facing unchanged.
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
        // If the enemy is to the right, side is 1 and the push goes left. Mathf.Sign returns 1 for
        // zero, so an equal x also pushes left.
        float side = Mathf.Sign(enemyPosX - transform.position.x);

        rb2d.AddForce(Vector2.left * KnockBack * side, ForceMode2D.Impulse);
        rb2d.AddForce(Vector2.up * KnockBack, ForceMode2D.Impulse);
        control = false;
        // EnableControl gives back control and clears the red tint after 0.5 seconds.
        Invoke("EnableControl", 0.5f);
        spr.color = Color.red;
    }

    void EnableControl()
    {
        control = true;
        spr.color = Color.white;
    }

    void OnDrawGizmosSelected()
    {
        if (attackPoint == null)
            return;

        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }

    public void setVidaPlayer(float dmg)
    {
        if (isServer)
        {
            // The server applies the damage. The health bar is refreshed here only when the server
            // instance is also the local player, and the Rpc only logs.
            vida = vida - dmg;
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
        Debug.Log("Daño recibido:" + dmg);

    }

    public void setLifePlayer(float life)
    {
        if (isServer)
        {
            vida = vida + life;
            if (vida > maxVida)
            {
                // Healing is capped at maxVida. For example, 90 + 30 with maxVida 100 gives 100.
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
        Debug.Log("Daño curado:" + life);                       

    }

    private IEnumerator muerte(float segundos)
    {
        spr.color = Color.white;
        yield return new WaitForSeconds(segundos);
        // Runs time_death seconds after the death animation starts. If no respawns are left, the
        // player is destroyed on the server and this client loads gameOverLevel.
        if (respawnLife <= 0)
        {
            CmdDestroy();
            SceneManager.LoadScene(gameOverLevel);                        
        }
        else if (respawnLife > 0 && vida <= 0)
        {
            respawn.Reaparecer();                        
            // vida is reset locally so the bar updates at once. CmdReaparecer sets the server
            // value and uses one respawn, for example from 2 to 1.
            vida = maxVida;
            healtBar.SetLife(vida);
            CmdReaparecer();
        }
        // Clearing the flag allows a later death to start muerte again.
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
        Destroy(this.gameObject);                                              
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {        
        if(collision.tag == "MuerteCaida")
        {
            // Falling into a MuerteCaida trigger deals maxVida damage. This only takes effect on
            // the server instance.
            setVidaPlayer(maxVida);
        }
    }

    public void setRespawnLife(int num)
    {
        // Adds num to the respawn count. Changes made on the server reach clients through the
        // SyncVar.
        respawnLife += num;
    }
}
