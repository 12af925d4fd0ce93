/*
 * Runs a timed boss-fight turn: Attack hides the UI, waits half a second, then opens a two-second
 * window with Attack1 shown, in which clicking or touching a GesturePoint collider flags a hit.
 * Each FixedUpdate first polls input through CheckInputs, then runs DamageChecker, which turns a
 * flagged hit into enemy damage once the window has closed and refreshes both health labels. Heal
 * and ChemicalBomb change the health values directly.
 */
using TMPro;
using UnityEngine;
using System.Collections;

public class BossBattle : MonoBehaviour
{
    private RaycastHit2D hit;
    public Touch touch;
    public GameObject UI;
    public GameObject Attack1;

    public int playerHealth, enemyHealth, bombs, HealingHealth, EnemyDamage;

    public GameObject interactor;

    public bool hitSuccess;
    public bool attacking;

    public TextMeshProUGUI PlayerHealthNum;
    public TextMeshProUGUI EnemyHealthNum;

    void Start()
    {
        attacking = false;
    }

    void FixedUpdate()
    {
        CheckInputs();
        DamageChecker();
    }

    public void DamageChecker()
    {
        if (hitSuccess == true && attacking == false)
        {
            // Random.Range with int arguments excludes the upper bound, so a hit costs 10 to 19
            // health. However many GesturePoint touches land in one window, the single flag deals
            // damage once.
            enemyHealth -= Random.Range(10, 20);
            
            hitSuccess = false;
        }

        PlayerHealthNum.text = playerHealth.ToString() + "/";
        EnemyHealthNum.text = enemyHealth.ToString() + "/";
    }

    public void CheckInputs()
    {
        if (Input.GetMouseButton(0))
        {
            // A zero-length ray only reports a collider lying under the pointer's world position.
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit.collider != null && hit.collider.tag == "GesturePoint" && attacking)
            {
                Debug.Log(hit.collider.tag);
                hitSuccess = true;
            }
        }
        else if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);

            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);

            if (hit.collider != null && hit.collider.tag == "GesturePoint" && attacking)
            {
                Debug.Log(hit.collider.tag);
                hitSuccess = true;
            }
        }
    }

    public void Heal()
    {
        playerHealth += HealingHealth;
    }

    public void Attack()
    {
        attacking = false;
        StartCoroutine(AttackWait());
    }

    public void ChemicalBomb()
    {
        // With no bombs left, the call does nothing.
        if (bombs > 0)
        {
            bombs--;
            enemyHealth -= EnemyDamage;
        }
    }

    private IEnumerator AttackWait()
    {
        UI.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        attacking = true;
        Attack1.SetActive(true);
        yield return new WaitForSeconds(2f);
        attacking = false;
        Attack1.SetActive(false);
        UI.SetActive(true);
    }
}
