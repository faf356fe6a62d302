/*
 * Chooses which player the parent Enemy_Move follows. Each frame it re-finds the three players by
 * tag and fills any missing slot with a player that was found. It then measures the distance to
 * each and writes the chosen transform into enemy.player. The chase and attack radii are copied
 * once from Enemy_Move in Start. The range flag locks out chase switching while a player is within
 * attack distance.
 */
using UnityEngine;

public class Enemy_Forward : MonoBehaviour
{
    public Transform player1;
    public Transform player2;
    public Transform player3;

    [HideInInspector] public float agroRange;
    [HideInInspector] public float agroAtack;
    private Enemy_Move enemy;
    private bool range;
    void Start()
    {
        enemy = GetComponentInParent<Enemy_Move>();
        agroRange = enemy.agroRange;
        agroAtack = enemy.agroAttack;
    }

    /// <summary>
    /// A slot whose tag is not found keeps its previous value. The fallbacks then copy a found
    /// player into empty slots, so with at least one player present all three distances can be
    /// measured.
    /// </summary>
    void CheckNull()
    {
        if (GameObject.FindWithTag("PlayerLorvilor"))
        {
            player1 = GameObject.FindWithTag("PlayerLorvilor").transform;
        }
        if (GameObject.FindWithTag("PlayerQuararel"))
        {
            player2 = GameObject.FindWithTag("PlayerQuararel").transform;
        }
        if (GameObject.FindWithTag("PlayerIxmelix"))
        {
            player3 = GameObject.FindWithTag("PlayerIxmelix").transform;
        }

        Player1();
        Player2();
        Player3();

    }

    /// <summary>
    /// Slot 1 falls back to slot 2 and then slot 3. Slot 2 prefers 1 and then 3, and slot 3 prefers
    /// 2 and then 1. For example, with only Quararel present, all three slots end up holding
    /// Quararel.
    /// </summary>
    void Player1()
    {
        if (player1 == null)
        {
            if (player2 != null)
            {
                player1 = player2;
                return;
            }
            else if (player3 != null)
            {
                player1 = player3;
                return;
            }
        }
    }

    void Player2()
    {
        if (player2 == null)
        {
            if (player1 != null)
            {
                player2 = player1;
                return;
            }
            else if (player3 != null)
            {
                player2 = player3;
                return;
            }
        }
    }
    void Player3()
    {

        if (player3 == null)
        {
            if (player2 != null)
            {
                player3 = player2;
                return;
            }
            else if (player1 != null)
            {
                player3 = player1;
                return;
            }
        }
    }
    void Update()
    {
        CheckNull();
        float p1 = Vector2.Distance(transform.position, player1.position);
        float p2 = Vector2.Distance(transform.position, player2.position);
        float p3 = Vector2.Distance(transform.position, player3.position);

        //Chase

        if (p1 < agroRange && range == false)
        {
            // Later checks overwrite earlier ones. With several players inside agroRange, slot 3
            // wins over slot 2 and slot 2 over slot 1, but only while range is false.
            enemy.player = player1;
        }

        if (p2 < agroRange && range == false)
        {
            enemy.player = player2;
        }

        if (p3 < agroRange && range == false)
        {
            enemy.player = player3;
        }

        //Atack

        if (p1 < agroAtack)
        {
            // range ends as the result of the last check (p3 against agroAtack), and a distance
            // exactly equal to agroAtack leaves it unchanged. For example, if p1 is within
            // agroAtack and p2 and p3 are beyond it, the target becomes player1 but range ends
            // false, so chasing still applies on the next frame.
            enemy.player = player1;
            range = true;
        }
        else if (p1 > agroAtack)
        {
            range = false;
        }

        if (p2 < agroAtack)
        {
            enemy.player = player2;
            range = true;
        }
        else if (p2 > agroAtack)
        {
            range = false;
        }
        if (p3 < agroAtack)
        {
            enemy.player = player3;
            range = true;
        }
        else if (p3 > agroAtack)
        {
            range = false;
        }
    }
}
