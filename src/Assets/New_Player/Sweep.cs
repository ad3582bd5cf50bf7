/*
 * Hurts each Enemy entering the swing trigger by Damage times the Strength multiplier and reports
 * it through MobHate. Fire balls and wither bullets it touches are sent back.
 */
using UnityEngine;

//玩家剑的攻击判定（触发器），伤害由Player_Item每次挥剑前设置
public class Sweep : MonoBehaviour
{
    public int Damage;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            var enemy = other.gameObject.GetComponent<Enemy>();
            // Damage 7 under Strength deals 14.
            enemy.Hurt(Damage * Player_Steve.Instance.ATKMultiplier);
            Player_Item.Instance.MobHate(enemy);
        }

        //把火球打回去
        if (other.GetComponent<FireBall>() != null)
        {
            other.GetComponent<FireBall>().GotPlayerAttack();
        }
        if (other.GetComponent<WitherBullet>() != null)
        {
            other.GetComponent<WitherBullet>().GotPlayerAttack();
        }
    }
}
