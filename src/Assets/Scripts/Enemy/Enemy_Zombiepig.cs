/*
 * Drives an enemy with two modes. While calm, it acts like the other ray-based walkers: it casts
 * along world +x, stops to attack on a layer-10 hit, and moves along x with the Enemy speed
 * multipliers. Once LevelManager reports PlayerHated, IsAngry latches on. The pig then turns its
 * right axis toward the player, casts its ray along that axis and moves in the XZ plane toward the
 * player at MoveSpeed 1.5. Update refreshes the angry flag, the attack state and the facing in
 * that order, and FixedUpdate turns them into velocity.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_Zombiepig : MonoBehaviour
{
    /// <summary>
    /// Not looked up in Start, so it must be assigned before WalkAnim runs.
    /// </summary>
    public Animator _animator;
    Rigidbody rb;

    public int Damage;
    public AudioClip[] AttackSound;
    public float MoveSpeed;

    float NowSpeed;

    Enemy enemy;

    public bool IsShow;

    public Transform RayOrigin;
    Plants targetplant;
    Player_Steve targetPlayer;

    float RayLength;

    /// <summary>
    /// Flattened direction to the player. TurnAngry writes it and the angry branch of FixedUpdate
    /// reads it. It is separate from the local Dir in CheckAndAttack.
    /// </summary>
    Vector3 Dir;

    Transform PlayerTrans;

    public bool IsAngry;

    // Start is called before the first frame update    
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }
        enemy = GetComponent<Enemy>();
        PlayerTrans = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        RayLength = Random.Range(0.9f, 1.1f);
        rb = GetComponent<Rigidbody>();
        if (!IsShow)
        {
            // The random 0–0.6 s delay means pigs spawned together start the walk animation at
            // different moments.
            Invoke("WalkAnim", Random.Range(0f, 0.6f));
           
        }

    }

    void WalkAnim()
    {
         _animator.SetBool("IsWalk", true);
    }

    void HatePlayer()
    {
        // Nothing in this class sets IsAngry back to false, so once the flag is seen the pig stays
        // angry.
        if (LevelManager.instance.PlayerHated)
        {
            IsAngry = true;
        }
    }

    void Update()
    {
        HatePlayer();

        if(IsShow && CameraMove.instance.IsStart)
        {
            Destroy(gameObject);
        }
      
        CheckAndAttack();
        TurnAngry();
        
    }

    void CheckAndAttack()
    {
        Vector3 Dir;
        if (!IsAngry)
        {
            Dir = new Vector3(1f, 0f, 0f);
        }
        else
        {
            // transform.right is the axis TurnAngry rotates toward the player, so when angry the
            // ray follows the pig's facing.
            Dir = transform.right;
        }
        RaycastHit hit;
        if (Physics.Raycast(new Ray(RayOrigin.position, Dir), out hit, RayLength, (1 << 10)))
        {
           
            NowSpeed = 0f;
            _animator.SetBool("IsAttack", true);
            targetplant = hit.collider.gameObject.GetComponent<Plants>();
            targetPlayer = hit.collider.gameObject.GetComponent<Player_Steve>();
        }
        else
        {
            NowSpeed = MoveSpeed;
            _animator.SetBool("IsAttack", false);
            targetplant = null;
            targetPlayer = null;
        }
    }

    void TurnAngry()
    {
        if (IsAngry && !enemy.IsDead)
        {
            Vector3 PushVector3 = PlayerTrans.position - this.transform.position;
            // Dropping y keeps the pig from tilting toward a player who is higher or lower.
            Dir = new Vector3(PushVector3.x, 0, PushVector3.z).normalized;
            // Slerp moves the facing 4×deltaTime of the remaining angle each frame, e.g. about
            // 6.7% at 60 fps, so the turn eases rather than snaps.
            transform.right = Vector3.Slerp(transform.right , Dir, 4f * Time.deltaTime);
            MoveSpeed = 1.5f;
        }
    }

    private void FixedUpdate()
    {
        if (!IsAngry)
        {
            if (!IsShow && !enemy.IsDead)
            {
                rb.velocity = new Vector3(NowSpeed * enemy.BlockLimitSpeed * enemy.SoulLimit, rb.velocity.y, rb.velocity.z);
            }
        }
        if (IsAngry && !enemy.IsDead)
        {
            // The angry chase leaves out SoulLimit and ignores IsShow. With Dir normalized,
            // NowSpeed 1.5 and BlockLimitSpeed 1, it moves at 1.5 units/s toward the player.
            Vector3 Force = Dir * NowSpeed * enemy.BlockLimitSpeed;
            rb.velocity = new Vector3(Force.x, rb.velocity.y, Force.z);
        }
    }


    public void Attack()
    {
        if (targetPlayer != null)
        {
            targetPlayer.Hurt(Damage);
        }
        if (targetplant != null)
        {
            targetplant.Hurt(Damage);
            // The sound plays only for plant hits.
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[Random.Range(0, AttackSound.Length)]);
        }
    }




}
