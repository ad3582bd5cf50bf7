/*
 * Drives a walking enemy whose contact detection comes from a separate AttackBox rather than a
 * raycast. Each frame Update reads the box's flags to choose between eating a plant, hitting the
 * player or walking. It deals damage on an 0.8-second cadence measured from EatTimer. FixedUpdate
 * turns MoveSpeed into x velocity at half scale. Death disables both this body's capsule and the
 * attack box's collider and freezes movement.
 */
using UnityEngine;

public class Enemy_Zombie : MonoBehaviour
{
    /// <summary>
    /// Update reads attackBox every frame without a null check, so it must be set before the first
    /// Update.
    /// </summary>
    [HideInInspector]public AttackBox attackBox;

  
    public float MoveSpeed;
    public int Damage;
    Animator _animator;
    Rigidbody rb;

    Player_Steve player;
    Enemy enemy;

    /// <summary>
    /// Time of the last bite. It is reset to the current time whenever nothing is in contact, so
    /// the first bite lands 0.8 s after contact starts, not at once.
    /// </summary>
    float EatTimer;
    Plants TargetPlant;
    CapsuleCollider capsulecolli;


    [HideInInspector]
    public AudioClip[] AttackSoud;

    public bool IsShow;

    [HideInInspector]
    public AudioClip[] FalldOwn;
    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Steve>();
        enemy = GetComponent<Enemy>();    
        capsulecolli = GetComponent<CapsuleCollider>();
        if (!IsShow)
        {
            _animator.SetBool("IsWalk", true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (enemy.IsDead)
        {
            capsulecolli.enabled = false;
            attackBox.gameObject.GetComponent<BoxCollider>().enabled = false;
            MoveSpeed = 0f;
        }
        TargetPlant = attackBox.TargetPlant;
        // When the box reports both a plant and the player, only the player branch runs.
        if (attackBox.IsAttackingPlants && !attackBox.IsAttackingPlayer && !enemy.IsDead)
        {
            _animator.SetBool("IsEat", true);
            MoveSpeed = 0f;
            // Hurt fires only after more than 0.8 s since EatTimer, e.g. contact at t=5.0 gives
            // bites at about 5.8, 6.6 and so on.
            if(EatTimer + 0.8f < Time.time)
            {
                EatTimer = Time.time;
                TargetPlant.Hurt(Damage);
                SoundManager.Instance.audioSource.PlayOneShot(AttackSoud[Random.Range(0, AttackSoud.Length)]);
            }
         
        }
        if (attackBox.IsAttackingPlayer && !enemy.IsDead)
        {
            _animator.SetBool("IsEat", true);
            MoveSpeed = 0f;
            if (EatTimer + 0.8f < Time.time)
            {
                EatTimer = Time.time;
                // An invincible player is skipped but EatTimer still advances, so that bite is
                // used up rather than delayed.
                if (!player.IsInvincible)
                {
                    player.Hurt(Damage);
                }
                
            }
        }
        if(!attackBox.IsAttackingPlayer && !attackBox.IsAttackingPlants)
        {
            _animator.SetBool("IsEat", false);
            // Left of x = 1.5 the zombie walks at 1.2 and right of it at 1. At exactly 1.5 neither
            // branch runs and the previous speed is kept.
            if(!enemy.IsDead && transform.position.x < 1.5)
            {
                MoveSpeed = 1.2f;
            }
            if (!enemy.IsDead && transform.position.x > 1.5)
            {
                MoveSpeed = 1f;
            }
            EatTimer = Time.time;
        }

        if (IsShow && CameraMove.instance.IsStart)
        {
            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        if (!IsShow)
        {
            // Unlike the other enemies there are no Enemy speed multipliers here. MoveSpeed 1.2
            // gives 0.6 units/s along x.
            rb.velocity = new Vector3(MoveSpeed * 0.5f, rb.velocity.y, rb.velocity.z);
        }
    }

    public void FallDownSound()
    {
       
        SoundManager.Instance.audioSource.PlayOneShot(FalldOwn[Random.Range(0, FalldOwn.Length)]);
    }
}
