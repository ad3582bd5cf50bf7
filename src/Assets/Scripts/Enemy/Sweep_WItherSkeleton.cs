/*
 * Destroys itself 0.2 seconds after Start. Until then it hurts plants by PlantDamage and the
 * player by PlayerDamage as they enter its trigger.
 */
using UnityEngine;

//凋零骷髅挥剑的攻击判定，0.2秒后消失
public class Sweep_WItherSkeleton : MonoBehaviour
{
    public int PlantDamage;
    public int PlayerDamage;

    void Start()
    {
        Destroy(gameObject, 0.2f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Plants"))
        {
            other.GetComponent<Plants>().Hurt(PlantDamage);
        }
        if (other.gameObject.CompareTag("Player"))
        {
            other.GetComponent<Player_Steve>().Hurt(PlayerDamage);
        }
    }
}
