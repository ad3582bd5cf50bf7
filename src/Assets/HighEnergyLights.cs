/*
 * A trigger hazard: the Player takes 7 damage, and Plants and any non-boss Enemy take 500. SetF
 * hides the object.
 */
using UnityEngine;

public class HighEnergyLights : MonoBehaviour
{
    public void SetF()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.GetComponent<Player_Steve>().Hurt(7);
        }

        if (other.gameObject.CompareTag("Plants"))
        {
            other.GetComponent<Plants>().Hurt(500);
        }

        if (other.gameObject.CompareTag("Enemy")&&!other.gameObject.GetComponent<Enemy>().IsBoss)
        {
            other.GetComponent<Enemy>().Hurt(500);
        }

        

    }
}
