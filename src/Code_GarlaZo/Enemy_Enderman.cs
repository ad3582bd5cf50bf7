/*
 * Melee walker that stops and attacks anything on layer 10 within 1 unit ahead, and moves sideways
 * to another lane when IsPortl is set. Update handles detection, the lane change and atlas
 * cleanup, while FixedUpdate applies the walking speed scaled by the shared Enemy multipliers.
 * SetSpeed raises the walking speed to MaxMoveSpeed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_Enderman : MonoBehaviour
{
    public float MoveSpeed;//行走速度
    public float MaxMoveSpeed;//最大行走速度

    public int Damage;//怪物造成的伤害

    private float NowSpeed;//当前速度

    private Collider _collider;
    private Enemy enemy;
    private Rigidbody rb;
    public Transform RayOrigin;//射线原点

    [HideInInspector]
    public Animator _animator;
    [HideInInspector]
    public bool IsPortl;//是否触发传送

    private Plants targetplant;
    private Player_Steve targetPlayer;

    public AudioClip[] AttackSound;
    public AudioClip Endermanroar;

    public bool IsShow;
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {IsShow = true;}



        _collider = GetComponent<Collider>();
        _animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        enemy = GetComponent<Enemy>();

        if (!IsShow)
        {
            _animator.SetBool("IsWalkS", true);
        }

        
    }

    // Update is called once per frame
    void Update()
    {

        RaycastHit hit;
        //射线检测前方目标，检测到则停下并攻击，记录目标植物或玩家
        if (Physics.Raycast(new Ray(RayOrigin.position, new Vector3(1, 0, 0)), out hit, 1, 1 << 10))
        {
            NowSpeed = 0f;
            _animator.SetBool("IsAttack", true);
            targetplant = hit.collider.gameObject.GetComponent<Plants>();
            targetPlayer = hit.collider.gameObject.GetComponent<Player_Steve>();
        }
        //否则：恢复行走速度，关闭攻击动画，清空目标
        else
        {
            NowSpeed = MoveSpeed;
            _animator.SetBool("IsAttack", false);
            targetplant = null;
            targetPlayer = null;
        }

        if (enemy.IsDead)//取消激活Collider
        {
            // Once the enemy is dead, its collider is switched off.
            _collider.enabled = false;
        }



        if (IsPortl)//传送到z轴上随机的另一条路
        {
            // The lanes are the even z values 8, 10, 12, 14 and 16.
            int s = Random.Range(4, 9) * 2;

            // Compares with the truncated current z, so 12.7 becomes 12; on a match the flag stays
            // set and another lane is rolled next frame.
            if (s != (int)transform.position.z)
            {
                // The roar depends on the shared manager's flag and resets its timer; the lane
                // change happens either way.
                if (SoundManager.Instance.EnderRoarCan)
                {
                    SoundManager.Instance.audioSource.PlayOneShot(Endermanroar);
                    SoundManager.Instance.EnderManRoarTimer = Time.time;
                }

                transform.position = new Vector3(transform.position.x, transform.position.y, s);
                IsPortl = false;
            }
            else
            {
                IsPortl = true;
            }
        }

        if (IsShow && CameraMove.instance.IsStart)
        {Destroy(gameObject);}
    }

    private void FixedUpdate()
    {
        if (!IsShow && !enemy.IsDead)
        {
            rb.velocity = new Vector3(NowSpeed * enemy.SoulLimit * enemy.BlockLimitSpeed, rb.velocity.y, rb.velocity.z);
        }

    }


    public void SetSpeed()
    {
        // This lasts: every later non-attack frame copies MaxMoveSpeed into NowSpeed.
        MoveSpeed = MaxMoveSpeed;

    }


    public void Attack()//怪物进行攻击
    {
        // Player hits play no sound; plant hits play a random attack clip.
        if (targetPlayer != null)
        {
            targetPlayer.Hurt(Damage);

        }
        if (targetplant != null)
        {
            targetplant.Hurt(Damage);
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[Random.Range(0, AttackSound.Length)]);
        }
    }

}
