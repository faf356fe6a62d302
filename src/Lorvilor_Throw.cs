/*
 * Manages Lorvilor's throw charge. AuraStart runs a coroutine that, after waitBeforeThrow seconds,
 * marks the charge ready and shows the "Butanito" UI image. LoadRun then starts the load
 * animation, and LoadStop clears the charge and hides the image. Update copies load and loading to
 * the parent Animator on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lorvilor_Throw : MonoBehaviour
{
    public float waitBeforeThrow;

    Coroutine manager;

    private bool load;
    private bool load_real;
    private bool loading;
    private Image butanito;
    private GameObject canvas;
    private Animator anim;

    private void Start()
    {
        anim = GetComponentInParent<Animator>();

        canvas = GameObject.FindGameObjectWithTag("Butanito");
        butanito = canvas.GetComponentInChildren<Image>();
        butanito.enabled = false;
    }
    private void Update()
    {
        anim.SetBool("Load", load);
        anim.SetBool("Loading", loading);        
    }

    public void AuraStart(){
        loading = true;
        manager = StartCoroutine(Manager());

        anim.Play("Area");
    }
    public void AuraStop()
    {
        // Stopping before the wait finishes leaves load_real false, so the next press starts the
        // charge over.
        StopCoroutine(manager);
        loading = false;
    }
    
    public void LoadStop(){
        load = false;
        load_real = false;

        butanito.enabled = false;
    }
    /// <summary>
    /// Does nothing until the coroutine has finished and set load_real.
    /// </summary>
    public void LoadRun(){
        if(load_real){
            load = true;
            anim.SetTrigger("Load");
        }
    }

    public IEnumerator Manager()
    {
        yield return new WaitForSeconds(waitBeforeThrow);

        load_real = true;
        Debug.Log("Listo");
        butanito.enabled = true;
    }

    public bool IsLoaded(){
        return load_real;
    }
}
