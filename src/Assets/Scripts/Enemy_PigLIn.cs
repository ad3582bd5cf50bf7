/*
 * Moves a Piglin along +x and has it melee whatever a short forward ray on layer 10 finds. If
 * Player_Item reports IsGoldArm, it ignores the player and stops only for objects with a Plants
 * component. That exception does not apply when it is a brute or when LevelManager sets
 * IsPigLinHated. Update chooses speed, the IsAttack flag and targets each frame, FixedUpdate
 * applies the speed, and Attack deals the damage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Enemy_PigLIn : MonoBehaviour
{
    Animator _animator;
    Rigidbody rb;
    public int Damage;
    public AudioClip[] AttackSound;
    public float MoveSpeed;
    float NowSpeed;
    public bool IsShow;
    public Transform RayOrigin;
    Plants targetplant;
    Player_Steve targetPlayer;
    Enemy enemy;
    float RayLength;

    [HideInInspector]
    public bool PlayerWearGold;

    public bool IsBrute;
    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }
        // Each instance gets a reach between 0.9 and 1.1 units, so Piglins stop at slightly
        // different distances.
        RayLength = Random.Range(0.9f,1.1f);
        _animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        enemy = GetComponent<Enemy>();

        if (!IsShow)
        {
            // A random delay of 0 to 0.6 s staggers when each Piglin starts its walk animation.
            Invoke("WalkAnim", UnityEngine.Random.Range(0f,0.6f));

        }
    }

    void WalkAnim()
    {
        _animator.SetBool("IsWalk", true);
    }
    // Update is called once per frame
    void Update()
    {
        if (Player_Item.Instance != null)
        {
            PlayerWearGold = Player_Item.Instance.IsGoldArm;
        }
        if (IsShow && CameraMove.instance.IsStart)
        {
            Destroy(gameObject);
        }
        // In the hostile case, any layer-10 hit stops the Piglin, the player included.
        if (!PlayerWearGold||IsBrute||LevelManager.instance.IsPigLinHated)
        {
                Ray ray = new Ray(RayOrigin.position, new Vector3(1, 0, 0));
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, RayLength, 1 << 10))
                {
                    NowSpeed = 0;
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
        else
        {
            Ray ray = new Ray(RayOrigin.position, new Vector3(1, 0, 0));
            RaycastHit hit;
            // In the peaceful case, a hit without a Plants component, such as the player, counts
            // as no hit and the Piglin keeps MoveSpeed.
            if (Physics.Raycast(ray, out hit, RayLength, 1 << 10)&&hit.collider.GetComponent<Plants>()!=null)
            {
                NowSpeed = 0;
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
        
    }

    private void FixedUpdate()
    {
        if (!IsShow&&!enemy.IsDead)
        {
            // Only x is scaled by the Enemy slow factors, while y and z velocity are kept.
            rb.velocity = new Vector3(NowSpeed * enemy.BlockLimitSpeed * enemy.SoulLimit, rb.velocity.y, rb.velocity.z);
        }
    }

    public void Attack()
    {
        if (targetPlayer != null)
        {
            // The player is hurt without a sound; only a plant hit plays an attack clip.
            targetPlayer.Hurt(Damage);
        }
        if (targetplant != null)
        {
            targetplant.Hurt(Damage);
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[UnityEngine.Random.Range(0, AttackSound.Length)]);
        }
    }
}
