/*
 * Deals 1 damage to each Enemy-tagged collider every time it enters this trigger.
 */
using UnityEngine;

public class AttackBoxForSb : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            other.GetComponent<Enemy>().Hurt(1);
        }
    }
}
