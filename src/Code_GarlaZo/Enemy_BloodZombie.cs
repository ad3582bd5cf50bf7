/*
 * Ground melee enemy that walks along +x, stops when a short ray hits something on layer 10, and
 * damages the recorded plant or player when Attack is invoked, optionally setting it on fire. Its
 * speed is scaled by the shared Enemy's block and soul multipliers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_BloodZombie : MonoBehaviour
{
    Animator _animator;
    private Rigidbody rb;

    public int Damage;

    public AudioClip[] AttackSound;

    public float MoveSpeed;
    private float NowSpeed;
    public bool IsShow;
    public Transform RayOrigin;
    private Plants targetplant;
    private Player_Steve targetPlayer;

    private Enemy enemy;

    private Collider _collider;

    private float RayLength;
    public bool IsFireAttack;

    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }
        // Each instance gets its own reach between 0.9 and 1.1 units.
        RayLength = Random.Range(0.9f, 1.1f);//随机攻击距离

        _animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        enemy = GetComponent<Enemy>();

        if (!IsShow)
        {
            _animator.SetBool("IsWalk", true);
        }
        _collider = GetComponent<Collider>();
    }
    private void Update()
    {
        if (IsShow && CameraMove.instance.IsStart)
        {
            Destroy(gameObject); 
        }
        RaycastHit hit;
        if (Physics.Raycast(new Ray(RayOrigin.position, new Vector3(1, 0, 0)), out hit, RayLength, 1 << 10))
        {
            NowSpeed = 0f;
            _animator.SetBool("IsAttack", true);
            // Either lookup may be null; Attack acts only on the ones found.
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
    private void FixedUpdate()
    {
        if (!IsShow && !enemy.IsDead)
        {
            // The x speed is scaled by both multipliers: MoveSpeed 2 on soul sand while
            // soul-damaged gives 2 × 0.6 × 0.5 = 0.6.
            rb.velocity = new Vector3(NowSpeed * enemy.BlockLimitSpeed * enemy.SoulLimit, rb.velocity.y, rb.velocity.z);
        }
    }
    /// <summary>
    /// Uses the targets set by the latest Update; if the ray has lost them they are null and
    /// nothing happens.
    /// </summary>
    public void Attack()
    {
        if (targetPlayer != null)
        {
            targetPlayer.Hurt(Damage);

            if (IsFireAttack)
            {
                targetPlayer.GotFireDam();
            }
        }
        if (targetplant != null)
        {

            // For fire attacks, the plant is set burning before it takes damage.
            if (IsFireAttack)
            {
                targetplant.GotFireDam();
                SoundManager.Instance.audioSource_lower.PlayOneShot(AttackSound[Random.Range(0, AttackSound.Length)]);//随机化的声音

                targetplant.Hurt(Damage);
            }
            else
            {
                targetplant.Hurt(Damage);

                SoundManager.Instance.audioSource_lower.PlayOneShot(AttackSound[Random.Range(0, AttackSound.Length)]);//随机化的声音 
            }
        }
    }
}
