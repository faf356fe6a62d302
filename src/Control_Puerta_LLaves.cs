/*
 * A level door that loads nextLevel once the player has collected numLlaves keys and presses Space
 * inside its trigger. LLave pickups raise llave through sumLlave, and Update keeps resultado as
 * the count of keys still missing. Entering the trigger shows a message in the GameMaster's text,
 * and leaving clears it. Before loading, the door writes the matching CheckPointPos value into
 * GameMaster, so the character starts the next level there.
 */
using UnityEngine.SceneManagement;
using UnityEngine;


public class Control_Puerta_LLaves : MonoBehaviour
{
    public string nextLevel;
    private int llave;
    public int numLlaves;
    private int resultado;

    public Vector2 CheckPointPosLorvilor;
    public Vector2 CheckPointPosIxmelix;
    public Vector2 CheckPointPosQuararel;

    private GameMaster gm;
    /// <summary>
    /// Space is read in Update and handed to the next physics step, in which OnTriggerStay2D runs.
    /// </summary>
    private bool espacio;
    private bool espacioPulsado;
    private void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();
    }
    private void Update()
    {
        // Keys still needed: numLlaves 3 with llave 1 gives 2.
        resultado = numLlaves - llave;
        if (Input.GetKeyDown(KeyCode.Space))
        {
            espacio = true;
        }
    }
    private void FixedUpdate()
    {
        espacioPulsado = espacio;
        espacio = false;
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        GameObject player = collision.gameObject;
        if (player.tag == "PlayerQuararel" || player.tag == "PlayerIxmelix" || player.tag == "PlayerLorvilor")
        {
            if (espacioPulsado)
            {
                // The door opens only when llave equals numLlaves.
                if(llave == numLlaves)
                {
                    // GameMaster survives the scene load, so this checkpoint carries into the next
                    // level.
                    if (collision.CompareTag("PlayerLorvilor"))
                    {
                        gm.lastCheckPointPosLorvilor = CheckPointPosLorvilor;
                    }
                    else if (collision.CompareTag("PlayerIxmelix"))
                    {
                        gm.lastCheckPointPosIxmelix = CheckPointPosIxmelix;
                    }
                    else if (collision.CompareTag("PlayerQuararel"))
                    {
                        gm.lastCheckPointPosQuararel = CheckPointPosQuararel;
                    }
                    LoadScene();

                } 
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerQuararel") || collision.CompareTag("PlayerIxmelix") || collision.CompareTag("PlayerLorvilor"))
        {
            // A resultado of 2 gives the plural message, 1 the singular one, and 0 or below the
            // prompt to press Space.
            if (resultado > 1)
            {
                gm.texto.text = "Se necesitan " + resultado + " LLAVES para entrar";
            }
            else if(resultado == 1){
                gm.texto.text = "Se necesita " + resultado + " LLAVE para entrar";
            }

            else if(resultado <= 0)
            {
               gm.texto.text = "Pulse [Space] para entrar";
            }
        }
    }
   private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerQuararel") || collision.CompareTag("PlayerLorvilor") || collision.CompareTag("PlayerIxmelix"))
        {
            gm.texto.text = "";
        }
    }
    private void LoadScene()
    {    
        
        SceneManager.LoadScene(nextLevel);
        
    }
    public void sumLlave()
    {
        llave += 1;
    }
}
