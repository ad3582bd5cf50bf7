/*
 * Sets flags when the player or a plant enters this trigger. The player flag clears on exit, while
 * the plant flag clears only once the remembered plant's Health drops below 0, so a plant at
 * exactly 0 still counts.
 */
using UnityEngine;

public class AttackBox : MonoBehaviour
{
    public bool IsAttackingPlayer;
    public bool IsAttackingPlants;

    public Plants TargetPlant;

    void Update()
    {
        if (TargetPlant != null)
        {
            if (TargetPlant.Health < 0)
            {
                IsAttackingPlants = false;
            }
        }


    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            IsAttackingPlayer = true;
        }

        if (other.gameObject.CompareTag("Plants"))
        {
            IsAttackingPlants = true;
            TargetPlant = other.gameObject.GetComponent<Plants>();
        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            IsAttackingPlayer = false;
        }
    }


}
