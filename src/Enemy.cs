/*
 * Holds an enemy's health, which is lowered by setVida messages from bullets and melee hits. Once
 * health is zero or below, each frame stops the body, fires the Death trigger and starts a
 * coroutine that destroys the object after time_Death seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float vida;
    public float time_Death;

    private Animator anim;
    private Rigidbody2D rb2d;

    private void Start()
    {
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (vida <= 0)
        {
            rb2d.velocity = Vector2.zero;
            anim.SetTrigger("Death");
            StartCoroutine(muerte(time_Death));
        }
    }

    /// <summary>
    /// Private, but still reachable through SendMessage("setVida", dmg).
    /// </summary>
    private void setVida(float dmg)
    {
        vida -= dmg;
    }

    IEnumerator muerte(float segundos)
    {
        yield return new WaitForSeconds(segundos);
        Destroy(gameObject);
    }
}
