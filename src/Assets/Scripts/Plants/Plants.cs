/*
 * Keeps the health and fire state of a plant or block. GotFireDam starts or restarts a burn
 * lasting about 5 seconds, during which Update calls Hurt(1) each time more than 0.6 s has built
 * up. Hurt skips the damage while Invincible is set, and the object is destroyed once Health falls
 * below zero.
 */
using UnityEngine;

//每个植物和方块身上的脚本：血量、受伤、着火
public class Plants : MonoBehaviour
{
    public int Health;
    public bool Invincible;//无敌
    public bool AntiBoom;//免疫爆炸
    public PlantsData Atalasdata;

    private bool IsOnFire;
    private float FireTimer;//着火时间
    private float OnFireTimer;//每次烧伤的计时器
    private bool IsDead;

    void Update()
    {
        if (IsOnFire)
        {
            FireTimer += Time.deltaTime;
            if (FireTimer > 5)
            {
                IsOnFire = false;
                FireTimer = 0;
                OnFireTimer = 0;
            }
        }
        if (IsOnFire)
        {
            OnFireTimer += Time.deltaTime;
            if (OnFireTimer > 0.6f)
            {
                OnFireTimer = 0;
                Hurt(1);
            }
        }

        // The test is strictly below zero, so at Health 0 the object stays alive; IsDead keeps
        // Destroy from being called a second time.
        if (!IsDead && Health < 0)
        {
            IsDead = true;
            Destroy(gameObject);
        }
    }

    public void Hurt(int Dam)
    {
        if (!Invincible)
        {
            Health -= Dam;
        }
    }

    public void GotFireDam()
    {
        FireTimer = 0;
        IsOnFire = true;
    }
}
