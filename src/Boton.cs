/*
 * Menu button handlers: Jugar loads the scene named nextLevel and Salir quits the application.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Boton : MonoBehaviour
{
    public string nextLevel;
    public void Jugar()
    {
        SceneManager.LoadScene(nextLevel);
    }
    public void Salir()
    {
        Debug.Log("Salir...");
        Application.Quit();
    }
}
