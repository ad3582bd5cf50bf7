/*
 * Moves a Hoglin along +x in two phases. It starts at RunSpeed with IsWalk false and dashes until
 * a 2.1-unit ray hits something on layer 10. After ChangeState it walks at WalkSpeed, and each
 * frame a ray check either stops it to attack or lets it resume walking. Every frame it also swaps
 * the shared Enemy component's second drop slot between the two PorkChop prefabs according to
 * IsOnFire.
 */
using UnityEngine;

public class Enemy_HogLIn : MonoBehaviour
{
    public AudioClip[] AttackSound;
    public bool IsShow;
    public float RunSpeed;
    public float WalkSpeed;
    public int Damage;

    public Transform RayOringin;
    float NowSpeed;
    Rigidbody rb;
    Collider _collider;
    Animator _animator;
    Enemy enemy;
    Plants targetplant;
    Player_Steve targetPlayer;

    public bool IsWalk;

    public GameObject[] PorkChop;
    // Start is called before the first frame update
    void Start()
    {
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="Atalas")
        {
            IsShow = true;
        }
        enemy = GetComponent<Enemy>();
        rb = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
        _animator = GetComponent<Animator>();
        if(!IsShow)
        {
            _animator.SetBool("IsWalk", true);
        }
        NowSpeed = RunSpeed;
    }

    void ChangeFallItem()
    {
        if (enemy.IsOnFire == true)
        {
            // Needs at least two entries in both enemy.FallenStuff and PorkChop.
            enemy.FallenStuff[1] = PorkChop[1];
        }
        else
        {
            enemy.FallenStuff[1] = PorkChop[0];
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (IsShow && CameraMove.instance.IsStart)
        {
            Destroy(gameObject);
        }
        ChangeFallItem();

        if (!IsWalk)
        {
            RayCheckPlantWhenDash();
        }
        else
        {
            RayCheckPlant();
        }

    }

    private void FixedUpdate()
    {
        Move();
    }


    void Move()
    {
        if (!IsShow&&!enemy.IsDead)
        {
            // The whole vector is scaled, so the current y and z velocity are multiplied by
            // BlockLimitSpeed and SoulLimit too. Dead or display Hoglins keep whatever velocity
            // physics gives them.
            rb.velocity = new Vector3(NowSpeed, rb.velocity.y, rb.velocity.z) * enemy.BlockLimitSpeed * enemy.SoulLimit;
        }
    }

    public void Attack()
    {
        int A=0;
        if (!IsWalk)
        { 
            // During the dash a plant takes a flat 500, while the player always takes Damage,
            // since A is passed only to the plant.
            A = 500;
        }
        else
        {
            A = Damage;
        }

        if (targetPlayer != null) 
        {
            targetPlayer.Hurt(Damage);
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[UnityEngine.Random.Range(0, AttackSound.Length)]);
        }
        if (targetplant != null) 
        {
            targetplant.Hurt(A);
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[UnityEngine.Random.Range(0, AttackSound.Length)]);
        }
    }

    void RayCheckPlantWhenDash()
    {
        Ray ray = new Ray(RayOringin.position, new Vector3(1,0,0));
        RaycastHit hit;
        // This branch has no else, so after a hit the Hoglin stays stopped and keeps its targets
        // until ChangeState is called.
        if (Physics.Raycast(ray, out hit,2.1f, 1 << 10))
        {
            NowSpeed = 0;
            _animator.SetBool("FindPlant",true);
            targetplant = hit.collider.gameObject.GetComponent<Plants>();
            targetPlayer = hit.collider.gameObject.GetComponent<Player_Steve>();
        }
    }

    void RayCheckPlant()
    {
        Ray ray = new Ray(RayOringin.position, new Vector3(1, 0, 0));
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 2.1f, 1 << 10))
        {
            NowSpeed = 0;
            _animator.SetBool("IsAttack", true);
            targetplant = hit.collider.gameObject.GetComponent<Plants>();
            targetPlayer = hit.collider.gameObject.GetComponent<Player_Steve>();
        }
        else
        {
            // While walking, losing the hit clears both targets so Attack does nothing.
            NowSpeed = WalkSpeed;
            _animator.SetBool("IsAttack", false);
            targetplant = null;
            targetPlayer = null;
        }
    }

    public void ChangeState()
    {
        NowSpeed = WalkSpeed;
        IsWalk = true;
    }
}
