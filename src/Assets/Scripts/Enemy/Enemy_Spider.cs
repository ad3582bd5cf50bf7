/*
 * Drives a walking enemy that moves along world +x and stops to attack whatever its forward ray
 * finds. Update casts a 1.7-unit ray along +x against layer 10 every frame; a hit zeroes NowSpeed,
 * turns on the attack animation and caches the Plants or Player_Steve under the ray, and a miss
 * clears those targets. FixedUpdate turns NowSpeed into x velocity. Attack damages the cached
 * targets, so it only does something while the ray is hitting. In the "Atalas" scene the spider
 * stays still and is destroyed once the camera reports the game has started.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_Spider : MonoBehaviour
{
 
    Rigidbody rb;
    Enemy enemy;

    public float Damage;
    public float MoveSpeed;
    public Transform RayOringin;
    /// <summary>
    /// Speed actually applied by FixedUpdate: MoveSpeed while the path is clear, 0 while the ray
    /// hits.
    /// </summary>
    private float NowSpeed;
    Animator animator;
    /// <summary>
    /// Colliders that are all switched off once the Enemy component reports death.
    /// </summary>
    public Collider[] colliders;


    Plants targetplant;
    Player_Steve targetPlayer;

    public AudioClip[] AttackSound;


    /// <summary>
    /// Set automatically in the "Atalas" scene. While true, the spider neither walks nor gets its
    /// velocity set.
    /// </summary>
    public bool IsShow;

    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }
        rb = GetComponent<Rigidbody>();
        NowSpeed = MoveSpeed;        
        animator = GetComponent<Animator>();
        enemy = GetComponent<Enemy>();
        
        if (!IsShow)
        {
            animator.SetBool("IsWalk", true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        // Only colliders on layer 10 count, and only within 1.7 units straight along world +x,
        // whatever way the model faces.
        if (Physics.Raycast(new Ray(RayOringin.position, new Vector3(1f,0f,0f)), out hit ,1.7f,(1<<10)))
        {
            NowSpeed = 0f;
            animator.SetBool("IsAttack", true);
            targetplant = hit.collider.gameObject.GetComponent<Plants>();
            // Either lookup may be null. Attack checks both, so a hit on an object with neither
            // component just stops the spider.
            targetPlayer = hit.collider.gameObject.GetComponent<Player_Steve>();
        }
        else
        {
            NowSpeed = MoveSpeed;
            animator.SetBool("IsAttack", false);
            targetplant = null;
            targetPlayer = null;
        }
        if (enemy.IsDead)
        {
            // Zeroing MoveSpeed makes the next frame's miss branch give NowSpeed 0 as well, so a
            // dead spider stays still from then on.
            MoveSpeed = 0f;
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = false;
            }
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
            // Horizontal speed is scaled by the Enemy multipliers, e.g. MoveSpeed 2 ×
            // BlockLimitSpeed 0.5 × SoulLimit 1 gives 1 unit/s. The y and z velocity are kept so
            // gravity still acts.
            rb.velocity = new Vector3(NowSpeed * enemy.BlockLimitSpeed * enemy.SoulLimit, rb.velocity.y, rb.velocity.z);
        }
    }

    public void Attack()
    {
        if (targetPlayer != null)
        {
            // The float Damage is truncated, so 2.7 deals 2.
            targetPlayer.Hurt((int)Damage);
        }
        if (targetplant != null)
        {
            targetplant.Hurt((int)Damage);
            // A sound plays only when a plant is hit, not the player.
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[Random.Range(0, AttackSound.Length)]);
        }
    }


}
