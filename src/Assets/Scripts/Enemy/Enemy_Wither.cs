/*
 * Drives a walking enemy that stops when its forward ray meets something on layer 10 and then
 * plays its attack animation. Attack does not damage the target directly. It plays a sound and
 * spawns a SwordAttack object next to the enemy, with the plant and player damage set to Damage.
 * Each instance picks a ray length between 0.9 and 1.1 units, so enemies in a row stop at slightly
 * different distances. In the "Atalas" scene it only stands there until the camera reports the
 * start and then destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Enemy_Wither : MonoBehaviour
{
    Animator _animator;
    Rigidbody rb;

    public int Damage;
    public AudioClip[] AttackSound;
    public float MoveSpeed;
    float NowSpeed;
    public bool IsShow;

    public Transform RayOrigin;
    Enemy enemy;
    /// <summary>
    /// Chosen once in Start and fixed for this instance's lifetime.
    /// </summary>
    float RayLength;

    public GameObject SwordAttack;


    // Start is called before the first frame update
    void Start()
    {

        if (SceneManager.GetActiveScene().name == "Atalas")

        {
            IsShow = true;
        }
        RayLength = Random.Range(0.9f, 1.1f);
        _animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        enemy = GetComponent<Enemy>();
        if (!IsShow)
        {
            _animator.SetBool( "IsWalk",true);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (IsShow && CameraMove.instance.IsStart)
        {
            Destroy(gameObject);
        }
        RaycastHit hit;
        if (Physics.Raycast(new Ray(RayOrigin.position, new Vector3(1f, 0f, 0f)), out hit, RayLength, (1 << 10)))
        {
            NowSpeed = 0f;
            _animator.SetBool("IsAttack",true);
        }
        else
        {
            NowSpeed = MoveSpeed;
            _animator.SetBool("IsAttack", false);
        }


    }

    private void FixedUpdate()
    {
        // Once the Enemy is dead, the velocity is no longer written here, so it keeps whatever
        // value physics leaves it.
        if (!IsShow && !enemy.IsDead)
        {
            rb.velocity = new Vector3(NowSpeed * enemy.BlockLimitSpeed * enemy.SoulLimit, rb.velocity.y, rb.velocity.z);
        }
    }

    public void Attack()
    {
        SoundManager.Instance.audioSource.PlayOneShot(AttackSound[Random.Range(0, AttackSound.Length)]);

        GameObject temp = Instantiate(SwordAttack);
        temp.GetComponent<Sweep_WItherSkeleton>().PlantDamage = Damage;
        temp.GetComponent<Sweep_WItherSkeleton>().PlayerDamage = Damage;
        // The spawned object appears 1 unit ahead along +x and 1.5 units up, then is rotated 180°
        // about z.
        temp.transform.position = transform.position + new Vector3(1f, 1.5f, 0f);
        temp.transform.Rotate(0f, 0f, 180f);
    }
}
