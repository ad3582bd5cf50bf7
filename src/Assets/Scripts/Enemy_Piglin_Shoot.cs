/*
 * Runs a crossbow Piglin that walks along +x, shoots at targets in long range and melees targets
 * directly ahead. Each Update casts a long ray from ShootPoint and a short one from PiglinPoint on
 * layer 10. The results set IsShoot or IsAttack, MoveSpeed, and which of the two CrossBow objects
 * is shown. Shoot spawns an Arrow and Attack deals melee damage. When the player wears gold and
 * LevelManager does not set IsPigLinHated, only Plants count as targets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_Piglin_Shoot : MonoBehaviour
{

    Animator animator;
    Rigidbody rb;
    public GameObject Arrow;
    public Transform ShootPoint;
    public Transform PiglinPoint;
    public float MoveSpeed;

    public bool IsShow;
    float Raylength;
    float AttackLenth;
    float RandomBegan;
    public GameObject[] CrossBow;
    [SerializeField]
    Plants targetplant;
    [SerializeField]
    Player_Steve targetPlayer;
    Enemy enemy;
    public int Damage;
    public AudioClip[] AttackSound;

    [HideInInspector]
    public bool PlayerWearGold;
    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }
        // Each instance gets random values for the x past which shooting is allowed (5.3 to 6.3),
        // the shooting range (13.5 to 14.5) and the melee reach (0.9 to 1.1).
        RandomBegan = Random.Range(5.3f,6.3f);
        Raylength = Random.Range(13.5f, 14.5f);
        AttackLenth = Random.Range(0.9f, 1.1f);
        animator = GetComponent<Animator>();

        if (!IsShow)
        {
            Invoke("WalkAnim", UnityEngine.Random.Range(0f, 0.6f));
        }
        rb = GetComponent<Rigidbody>();
        enemy = GetComponent<Enemy>();
    }

    void WalkAnim()
    {
        animator.SetBool("IsWalk", true);
    }
    // Update is called once per frame
    void Update()
    {
        if (Player_Item.Instance != null)
        {
            PlayerWearGold = Player_Item.Instance.IsGoldArm;
        }
        if (IsShow&&CameraMove.instance.IsStart)
        {
            Destroy(gameObject);
        }
        if (!PlayerWearGold||LevelManager.instance.IsPigLinHated)
        {
            Ray ray = new Ray(ShootPoint.position, new Vector3(1, 0, 0));
            RaycastHit hit;
            Ray ray2 = new Ray(PiglinPoint.position, new Vector3(1, 0, 0));
            RaycastHit hit2;
            // It shoots only if three things hold: a layer-10 target is within Raylength, nothing
            // on layer 7 lies within 8 units along the same ray, and the Piglin is past
            // RandomBegan. The second cast overwrites hit, which is not read afterwards.
            if (Physics.Raycast(ray, out hit, Raylength, 1 << 10)&&!Physics.Raycast(ray, out hit, 8f, 1 << 7) && transform.position.x>RandomBegan)
            {
                animator.SetBool("IsShoot", true);
                // MoveSpeed is rewritten every frame to 0 or 0.8, so an inspector value only lasts
                // until the first Update.
                MoveSpeed = 0;
                // CrossBow[1] is shown while shooting and CrossBow[0] otherwise, so the array
                // needs two entries.
                CrossBow[1].SetActive(true);
                CrossBow[0].SetActive(false);
            }
            else
            {
                animator.SetBool("IsShoot", false);
                MoveSpeed = 0.8f;
                CrossBow[1].SetActive(false);
                CrossBow[0].SetActive(true);
                // Melee is checked only when not shooting, from PiglinPoint over the short
                // AttackLenth reach.
                if (Physics.Raycast(ray2, out hit2, AttackLenth, 1 << 10))
                {
                    MoveSpeed = 0;
                    animator.SetBool("IsAttack", true);
                    targetplant = hit2.collider.gameObject.GetComponent<Plants>();
                    targetPlayer = hit2.collider.gameObject.GetComponent<Player_Steve>();
                }
                else
                {
                    MoveSpeed = 0.8f;
                    animator.SetBool("IsAttack", false);
                    targetplant = null;
                    targetPlayer = null;
                }

            }
        }
        else
        {
            Ray ray = new Ray(ShootPoint.position, new Vector3(1, 0, 0));
            RaycastHit hit;
            Ray ray2 = new Ray(PiglinPoint.position, new Vector3(1, 0, 0));
            RaycastHit hit2;

            // The gold case drops the layer-7 check and needs the hit to carry a Plants component,
            // so the player is never shot.
            if (Physics.Raycast(ray, out hit, Raylength, 1 << 10) && transform.position.x > RandomBegan && hit.collider.GetComponent<Plants>() != null)
            {
                animator.SetBool("IsShoot", true);
                MoveSpeed = 0;
                CrossBow[1].SetActive(true);
                CrossBow[0].SetActive(false);
            }
            else
            {
                animator.SetBool("IsShoot", false);
                MoveSpeed = 0.8f;
                CrossBow[1].SetActive(false);
                CrossBow[0].SetActive(true);
                if (Physics.Raycast(ray2, out hit2, AttackLenth, 1 << 10)&&hit2.collider.GetComponent<Plants>()!=null)
                {
                    MoveSpeed = 0;
                    animator.SetBool("IsAttack", true);
                    targetplant = hit2.collider.gameObject.GetComponent<Plants>();
                    targetPlayer = hit2.collider.gameObject.GetComponent<Player_Steve>();
                }
                else
                {
                    MoveSpeed = 0.8f;
                    animator.SetBool("IsAttack", false);
                    targetplant = null;
                    targetPlayer = null;
                }

            }
        }

        
    }

    private void FixedUpdate()
    {
        if (!IsShow)
        {
            // This runs even when enemy.IsDead is set; only display copies are left alone.
            rb.velocity = new Vector3(MoveSpeed * enemy.SoulLimit * enemy.BlockLimitSpeed, rb.velocity.y, rb.velocity.z);
        }
    }

    public void Shoot()
    {
        Arrow.transform.position = ShootPoint.transform.position;
        Instantiate(Arrow);
    }
    public void Attack()
    {
        if (targetPlayer != null)
        {
            targetPlayer.Hurt(Damage);
        }
        if(targetplant != null)
        {
            targetplant.Hurt(Damage);
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[UnityEngine.Random.Range(0, AttackSound.Length)]);
        }
    }
}
