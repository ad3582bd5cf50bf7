/*
 * Applies a short-lived area hit. The object removes itself 0.1 s after Start, so only triggers
 * entered in that window are affected. The player, plants and non-boss enemies take damage set per
 * category, ghasts take their own larger amount, and TNT caught in the area is ignited and pushed
 * outward. Flags choose whether the hit adds the wither effect, damages AntiBoom plants and plays
 * an impact sound.
 */
using UnityEngine;

public class FireBallBoom : MonoBehaviour
{
  
    public int PlayerDamage = 5;
    public int PlantsDamage = 7;
    public int EnemyDamage = 6;
    public int GhastDamage = 20;


    public bool NotSelfDam;
    public bool WitherAttack;
    public bool CanAttackObisidian;
    public bool WitherDashSound;

    void Start()
    {
        Destroy(gameObject, 0.1f);
    }

    void Update()
    {
       
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.GetComponent<Player_Steve>().Hurt(PlayerDamage);
            if (WitherAttack)
            {
                other.GetComponent<Player_Steve>().GotWitherDam();
            }
        }
        if (other.gameObject.CompareTag("Plants"))
        {
            // AntiBoom plants are spared unless CanAttackObisidian is set.
            if (!other.GetComponent<Plants>().AntiBoom || CanAttackObisidian)
            {
                other.GetComponent<Plants>().Hurt(PlantsDamage);
            }
            // The sound plays for any plant in range, even one the AntiBoom check spared.
            if (WitherDashSound)
            {
                SoundManager.Instance.audioSource.PlayOneShot(Resources.Load("strong3") as AudioClip);
            }
        }
        if (other.gameObject.CompareTag("Enemy"))
        {
            Enemy enemy = other.gameObject.GetComponent<Enemy>();
            // Bosses take no damage at all. Other enemies take EnemyDamage (6 by default), or
            // GhastDamage (20 by default) if flagged as a ghast.
            if (!enemy.IsBoss)
            {
                if (!enemy.IsGhast)
                {
                    enemy.Hurt(EnemyDamage);
                }
                else
                {
                    enemy.Hurt(GhastDamage);
                }
            }     
        }
        if (other.gameObject.CompareTag("Block") && other.gameObject.GetComponent<TNT>() != null)
        {
            other.gameObject.GetComponent<TNT>().Ingnite();
            // Adds 10 units/s along the direction from the area's center to the TNT, so TNT to the
            // right is pushed further right.
            other.gameObject.GetComponent<TNT>().body.velocity = other.gameObject.GetComponent<TNT>().body.velocity + (other.gameObject.transform.position - transform.position).normalized * 10f;
        }
    }
}
