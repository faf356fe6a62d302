/*
 * Drives the Lorvilor character with the same movement, knockback, health and respawn flow as the
 * Ixmelix controller. K plays a melee animation whose Attack event damages enemies in a circle.
 * Holding L charges a throw through Lorvilor_Throw, and ThrowEvent launches the projectile and
 * clears the charge. Extra lives are shown in text, and dropping below zero lives also leads to
 * death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Lorvilor_Controller : MonoBehaviour
{
    public float speed;
    private float speed_again;

    public float jumpForce;
    public float KnockBack;

    //Vida
    private float vida;
    public float maxVida;
    public float time_death;
    public Healt_Bar healtBar;

    //Butano
    public float dmgLorvilor;
    /// <summary>
    /// Radius of the circle around attackPoint, used by Attack and drawn by OnDrawGizmosSelected.
    /// </summary>
    public float attackRange = 0.5f;

    //Atacar
    
    private Lorvilor_Throw butano;

    public GameObject Bullet;
    public GameObject LaunchPoint;
    public GameObject LaunchPoint_2;
    public Transform attackPoint;
    /// <summary>
    /// Attack hits only colliders on these layers.
    /// </summary>
    public LayerMask enemyLayers;

    [HideInInspector] public bool aire;
    [HideInInspector] public bool death;
    [HideInInspector] public bool atack;

    private bool control = true;
    private bool derecha = true;

    private Rigidbody2D rb2d;
    private Animator anim;
    private SpriteRenderer spr;

    private bool jump;
    
    private Lorvilor_Position respawn;
    public int respawnLife;
    public Text text;
    public string gameOverLevel;
    private bool muriendo;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        spr = GetComponent<SpriteRenderer>();
        butano = GetComponent<Lorvilor_Throw>();
        respawn = GetComponent<Lorvilor_Position>();

        speed_again = speed;

        vida = maxVida;
        healtBar.SetMaxHealth(maxVida);
    }

    private void Update()
    {
        anim.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
        anim.SetBool("Air", aire);
        anim.SetBool("Atack", atack);
        anim.SetBool("Death", death);

        if (Input.GetKeyDown(KeyCode.W) && !aire)
        {
            jump = true;
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
             anim.SetTrigger("Atack");
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            
            // A press while uncharged starts the charge timer and aura. A press after the charge
            // is ready starts the Load animation instead. Releasing L stops the timer, so letting
            // go early loses the charge.
            if (!butano.IsLoaded())
            {
                butano.AuraStart();
            }
            else if(butano.IsLoaded())
            {
                butano.LoadRun();
            }
        }
        else if(Input.GetKeyUp(KeyCode.L)){
            butano.AuraStop();
        }

        if (vida <= 0 && !muriendo)
        {
            muriendo = true;
            anim.SetTrigger("Death");
            StartCoroutine(muerte(time_death));
        }

        text.text = respawnLife.ToString();
        // A second path to death, taken when respawnLife drops below zero even with health left.
        // muerte then goes to the game-over branch, because respawnLife is at most zero.
        if(respawnLife < 0 && !muriendo){
            muriendo = true;
            anim.SetTrigger("Death");
            StartCoroutine(muerte(time_death));
        }
    }

    /// <summary>
    /// Called from the throw animation. It spawns the bullet at the launch point for the current
    /// facing and calls LoadStop, so another full charge is needed before the next throw.
    /// </summary>
    private void ThrowEvent()
    {
        if (!derecha)
        {
            Instantiate(this.Bullet, LaunchPoint_2.transform.position, LaunchPoint_2.transform.rotation);
            butano.LoadStop();
        }
        else
        {
            Instantiate(this.Bullet, LaunchPoint.transform.position, LaunchPoint.transform.rotation);
            butano.LoadStop();
        }
    }

    /// <summary>
    /// Called from the melee animation. It sends dmgLorvilor to every overlapping collider, so an
    /// enemy with two colliders inside the circle is hit twice.
    /// </summary>
    private void Attack()
    {
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);

        foreach (Collider2D enemy in hitEnemies)
        {
            enemy.SendMessage("setVida", dmgLorvilor);
        }
    }

    /// <summary>
    /// ControlOn stops movement and zeroes speed; ControlOf restores both.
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
            // Horizontal velocity is the raw axis times speed times Time.deltaTime, while the
            // current vertical velocity is kept so jumps and falls continue.
            rb2d.velocity = new Vector2(Input.GetAxisRaw("Horizontal") * speed * Time.deltaTime, rb2d.velocity.y);

            if (jump == true)
            {
                rb2d.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
                jump = false;
            }
        }
    }

    public void EnemyKnockBack(float enemyPosX){
        // Mathf.Sign returns 1 for zero, so an enemy at the same x also pushes the player left. An
        // upward impulse of the same size is added.
        float side = Mathf.Sign(enemyPosX - transform.position.x);
        rb2d.AddForce(Vector2.left * KnockBack * side, ForceMode2D.Impulse);
        rb2d.AddForce(Vector2.up * KnockBack, ForceMode2D.Impulse);

        control = false;

        // Control returns after 0.5 s, when EnableControl also clears the red tint.
        Invoke("EnableControl", 0.5f);
        spr.color = Color.red;
    }
    private void EnableControl(){
        control = true;
        spr.color = Color.white;
    }

    //FUNCIÓN PARA ATTACK RANGE

    private void OnDrawGizmosSelected()
    {
        // Editor-only aid that is skipped when no attackPoint is set.
        if (attackPoint == null)
            return;

        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }



    //-------------------------------------FIN FUNC

    public void setVidaPlayer(float dmg){
        // Called by enemy bullets and fall zones; death is handled in Update once vida is zero or
        // below.
        vida -= dmg;
        healtBar.SetLife(vida);
    }
    
    /// <summary>
    /// Caps healing at maxVida, so 90 plus 30 with a maximum of 100 gives 100.
    /// </summary>
    public void setLifePlayer(float life){
        vida += life;
        if(vida > maxVida){
            vida = maxVida;
        }
        healtBar.SetLife(vida);
    }

    /// <summary>
    /// If lives remain and health is still zero or below after the wait, the character respawns
    /// with full health and one life fewer. Otherwise, with lives at zero or below, the scene
    /// switches to gameOverLevel.
    /// </summary>
    IEnumerator muerte(float segundos){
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

    public void OnTriggerEnter2D(Collider2D collision){
        if(collision.tag == "MuerteCaida"){
            // A full-health hit, so falling into this trigger always leads to death.
            setVidaPlayer(maxVida);
        }
        
    }

    public void setRespawnLife(int num){
        respawnLife += num;
    }
}
