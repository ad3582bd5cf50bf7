/*
 * Runs a Slime that hops along +x, attacks whatever a 1.5-unit forward ray finds on layer 10, and
 * splits when it dies. Only JumpSpeedUp and JumpSpeedDown set NowSpeed, so it moves only between
 * those calls. When the shared Enemy component reports death, Update spawns one or two Slime[0]
 * copies beside it in z and adds them to LevelManager's MonsterSummonCount. The Dead flag keeps
 * the split to a single run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_Slime : MonoBehaviour
{
    public float MoveSpeed;
    public float NowSpeed;
    public float Damage;
    public AudioClip[] AttackSound;
    Player_Steve targetPlayer;
    Plants targetplant;
    Rigidbody rb;
    Animator animator;
    Enemy enemy;
    public Type type;
    public GameObject[] Slime;
    public Transform RayOrigin;
    bool Dead;
    public bool IsShow;
    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        enemy = GetComponent<Enemy>();
        if (!IsShow)
        {
            animator.SetBool("IsJump", true);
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
        Ray ray = new Ray(RayOrigin.position, new Vector3(1, 0, 0));
        // Attacking does not touch NowSpeed, so the slime keeps hopping while it attacks.
        if (Physics.Raycast(ray, out hit, 1.5f, 1 << 10))
        {
            animator.SetBool("IsAttack",true);
            targetplant = hit.collider.gameObject.GetComponent<Plants>();
            targetPlayer = hit.collider.gameObject.GetComponent<Player_Steve>();

        }
        else
        {
            animator.SetBool("IsAttack", false);
            targetplant = null;
            targetPlayer = null;
        }

        if (enemy.IsDead&&!Dead)
        {
            // Inside the range it spawns two copies at z ± 2; for example, z 12 gives 10 and 14.
            // Below 9 it spawns only at z + 2, and above 15 only at z − 2. At exactly 9 or 15 no
            // branch matches and nothing spawns.
            if (transform.position.z>9&&transform.position.z<15)
            {
                // The prefab's transform is moved before each Instantiate so the clone appears at
                // that spot.
                Slime[0].transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z+ 2); 
                Instantiate(Slime[0]);
                Slime[0].transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z-2);
                Instantiate(Slime[0]);
                LevelManager.instance.MonsterSummonCount += 2;
            }
            if(transform.position.z < 9)
            {
                Slime[0].transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 2);
                Instantiate(Slime[0]);
                LevelManager.instance.MonsterSummonCount +=1;
            }
            if(transform.position.z>15)
            {
                Slime[0].transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 2);
                Instantiate(Slime[0]);
                LevelManager.instance.MonsterSummonCount +=1;
            }
            Dead = true;
        }
    }

    private void FixedUpdate()
    {
        if (!IsShow)
        {
            rb.velocity = new Vector3(NowSpeed, rb.velocity.y, rb.velocity.z);
        }
    }

    public void JumpSpeedUp()
    {
        // SoulLimit is read at the start of each hop, so a change mid-hop applies from the next
        // one.
        NowSpeed = MoveSpeed* enemy.SoulLimit;
    }

    public void JumpSpeedDown()
    {
        NowSpeed = 0;
    }

    public void Attack()
    {
        if (targetPlayer != null)
        {
            // Casting to int drops the fraction, so a Damage of 2.7 deals 2.
            targetPlayer.Hurt((int)Damage);
        }
        if (targetplant != null)
        {
            targetplant.Hurt((int)Damage);
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[UnityEngine.Random.Range(0, AttackSound.Length)]);
        }
    }



    public enum Type
    {
        Big = 0,
        middle = 1,
        small = 2,
    }
}
