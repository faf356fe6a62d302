/*
 * Damages Enemy-tagged colliders that stay in this trigger while the parent Animator is in one of
 * three attack states, hitting each collider at most once every time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Punch_Atack : MonoBehaviour
{
    private Animator anim;
    private bool atacar;
    public float dmg;
    public float time;
    private HashSet<Collider2D> golpeados = new HashSet<Collider2D>();

    void Start()
    {
        anim = GetComponentInParent<Animator>();
        atacar = anim.GetBool("Atack");
    }

    // Update is called once per frame
    void Update()
    {
        AnimatorStateInfo currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
        atacar = currentBaseState.IsName("Atack_Idle")
                 || currentBaseState.IsName("Atack_Walk")
                 || currentBaseState.IsName("Atack_Jump");
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Enemy") && atacar && !golpeados.Contains(col))
        {
            StartCoroutine(Wait(time, col));
        }
    }

    IEnumerator Wait(float segundos, Collider2D col)
    {
        // The collider is added before the wait, so OnTriggerStay2D skips it until the delay ends
        // and it is removed.
        golpeados.Add(col);
        col.SendMessage("setVida", dmg);
        yield return new WaitForSeconds(segundos);
        golpeados.Remove(col);
    }
}
