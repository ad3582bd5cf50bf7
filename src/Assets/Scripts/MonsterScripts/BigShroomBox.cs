/*
 * Deals 4 damage, through its Enemy, to each layer 8 collider that enters this trigger.
 */
using UnityEngine;

public class BigShroomBox : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            other.gameObject.GetComponent<Enemy>().Hurt(4);
        }
    }
}
