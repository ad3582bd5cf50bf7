/*
 * Runs a two-phase boss on an Enemy component. It starts invincible and spins faster while
 * BoomTimer counts to 15 s. It then explodes, becomes vulnerable and fires volleys of WitherBullet
 * at plants or the player ahead of it. Each loss of more than 50 health sends it to another random
 * lane, and every fourth move triggers a dash whose animation calls EnableBox. Below 700 health it
 * enters phase two, and ChangeState hands the boss role to Phase2.
 */
using UnityEngine;

public class Wither : MonoBehaviour
{
    [HideInInspector]public float RotateSpeed;
    [HideInInspector]public bool AfterBoom;
    private float BoomTimer;
    [HideInInspector]public Material material;
    [HideInInspector]public AudioClip sprwan;
    float audioTimer;
    [HideInInspector]public GameObject boom;
    [HideInInspector]public AudioClip[] EXPLODE;
    Vector3 StartAngle;

    [HideInInspector] public AudioClip StartRoar;
    [HideInInspector]public AudioClip DashSound;

    Enemy enmey;
    [HideInInspector]public Transform[] firePOints;
    [HideInInspector]public GameObject[] bullets;
    private float FireTimer;
    public bool DebugMode;
    [HideInInspector] public BoxCollider bcollider;
    private Animator animator;
    [SerializeField] private Vector3 TarPos;

    /// <summary>
    /// Health at the last lane change. Zero means not yet recorded, and ChangePos then fills it in
    /// from the Enemy.
    /// </summary>
    [SerializeField] private int pre_Health;
    bool IsDashing;
    private int DashCounter;
    [HideInInspector]public GameObject DashPartical;
    public GameObject Phase2;
    private bool isPhase2;
    public GameObject[] bossIdleSounds;
    public GameObject AnimBlock;
    private Transform ChildTrans;
    public AudioClip end;

    void Start()
    {
        enmey = GetComponent<Enemy>();
        ChildTrans = transform.Find("wither.arma").gameObject.GetComponent<Transform>();
        AnimBlock.SetActive(false);
        animator = GetComponent<Animator>();
        if (!enmey.IsShow)
        {
            
            // Colour channels above 1 give an over-bright tint while enmey.IsShow is false.
            material.color =new Color(20f, 20f, 20f, 1f);
        }
        else
        {
            material.color =new Color(1f, 1f, 1f, 1f);
        }
        audioTimer = Time.time;
        StartAngle = transform.eulerAngles;
        SoundManager.Instance.audioSource.PlayOneShot(StartRoar);
        enmey.Invincible = true;
        // Debug mode runs the explosion at once and skips the 15-second invincible spin.
        if (DebugMode)
        {
            AfterBoom = true;
            material.color =new Color(1f, 1f, 1f, 1f);
            var boomObj=Instantiate(boom);
            SoundManager.Instance.audioSource.PlayOneShot(EXPLODE[Random.Range(0 , EXPLODE.Length)]);
            CameraMove.instance.IsCameraShake = true;
            boomObj.transform.position = transform.position;
            transform.eulerAngles = StartAngle;
            enmey.Invincible = false;
        }
    }

    void CircleBody()
    {
        transform.Rotate(0, RotateSpeed*Time.deltaTime, 0);
    }
    // Update is called once per frame
    void Update()
    {

        ChangePos();
        // Runs once because isPhase2 latches. It moves the target lane to z 14 and starts the
        // Change animation.
        if (enmey.Health<700&&!isPhase2)
        {
            AnimBlock.SetActive(true);
            DashPartical.SetActive(true);
            isPhase2 = true;
            animator.SetBool("Change",true);
            TarPos = new Vector3(TarPos.x,TarPos.y,14f);
            SoundManager.Instance.audioSource.PlayOneShot(end);
        }
        if (!AfterBoom)
        {
            BoomTimer += Time.deltaTime;
            RotateSpeed += 30f * Time.deltaTime;
            if (!enmey.IsShow)
            {
                 CircleBody();   
            }
        }

        if (isPhase2)
        {
            // After AfterBoom is set, only this line advances BoomTimer, at two per second, and
            // nothing resets it.
            BoomTimer += 2f * Time.deltaTime;
            AnimBlock.transform.position =new Vector3(AnimBlock.transform.position.x, ChildTrans.position.y - 1f,AnimBlock.transform.position.z);
        }

        // The sprwan clip repeats every 2 - BoomTimer/12 seconds: every 2 s at BoomTimer 0 and
        // every 1 s at 12. Past 24 the interval goes negative and the clip plays every frame.
        if (audioTimer + 2f-BoomTimer*1f/12f<Time.time)
        {
            if (!AfterBoom||isPhase2)
            {
                audioTimer = Time.time;
                SoundManager.Instance.audioSource_lower.PlayOneShot(sprwan);   
                if (isPhase2)
                {
                    enmey.HurtSound();
                }
            }
        }
        
        // At 15 s the intro ends: BoomTimer resets, the boom effect spawns at the boss, the camera
        // shakes, the rotation returns to StartAngle and damage is allowed.
        if (BoomTimer > 15f&& !AfterBoom)
        {
            BoomTimer = 0f;
            AfterBoom = true;
            material.color = new Color(1f,1f,1f,1f);
            var boomObj=Instantiate(boom);
            SoundManager.Instance.audioSource.PlayOneShot(EXPLODE[Random.Range(0 , EXPLODE.Length)]);
            CameraMove.instance.IsCameraShake = true;
            boomObj.transform.position = transform.position;
            transform.eulerAngles = StartAngle;
            enmey.Invincible = false;

        }

        // Volleys fire only in phase one, after the explosion and outside dashes. A volley is four
        // Shoot calls 1.2 s apart every 10 s, or 1 s apart every 7 s in hard mode. FireTimer keeps
        // counting while no target exists, so a volley fires as soon as one appears.
        if (!isPhase2&&AfterBoom&&!IsDashing)
        {
            FireTimer += Time.deltaTime;
            
            if (!Setting.Instance.IsHardMode)
            {
                if (FindTheSameWayPlants() != null && FireTimer > 10f)
                {
                    Shoot();
                    Invoke(nameof(Shoot),1.2f);
                    Invoke(nameof(Shoot),2.4f);
                    Invoke(nameof(Shoot),3.6f);
                    FireTimer = 0f;
                }
                
            }

            if (Setting.Instance.IsHardMode)
            {
                if (FindTheSameWayPlants() != null && FireTimer > 7f)
                {
                    Shoot();
                    Invoke(nameof(Shoot),1f);
                    Invoke(nameof(Shoot),2f);
                    Invoke(nameof(Shoot),3f);
                    FireTimer = 0f;
                }
            }

        }

        // ChangePos raises DashCounter, so the fourth lane change starts the Dash animation and
        // clears the count.
        if (DashCounter>3)
        {
            animator.SetBool("Dash",true);
            DashCounter = 0;
            SoundManager.Instance.audioSource.PlayOneShot(StartRoar);
        }


        HurtColor();

    }

    void HurtColor()
    {
        // Red while enmey.HurtTimer is above 0.3, white otherwise.
        if (AfterBoom && !isPhase2)
        {
            if (enmey.HurtTimer > 0.3f)
            {
                material.color =new Color(3f, 0f, 0f, 1f);
            }
            else
            {
                material.color =new Color(1f, 1f, 1f, 1f);
            }
        }

        if (isPhase2)
        {
            material.color = Vector4.Lerp(material.color, new Vector4(20f, 20f, 20f, 1f), 1f * Time.deltaTime);
        }


    }
    void ChangePos()
    {
        if (!enmey.IsShow)
        {
            // Covers a 2*deltaTime share of the remaining distance to TarPos each frame.
            transform.position = Vector3.Lerp(transform.position, TarPos, 2f * Time.deltaTime);   
        }

        // This check runs after the Lerp, so on a frame with an unset TarPos the boss still eases
        // toward the origin before the default spot is set.
        if (TarPos == Vector3.zero)
        {
            TarPos = new Vector3(9.14f, 5.83f, 14f);
        }

        if (pre_Health == 0)
        {
            pre_Health = enmey.Health;
        }

        // A drop of more than 50 health outside a dash picks a new lane. Random.Range(5, 9) yields
        // 5 to 8, which doubles to z 10, 12, 14 or 16. It is drawn again until it differs from the
        // current rounded z, and x and y stay where they are.
        if ((pre_Health - 50) > enmey.Health && !IsDashing)
        {
            pre_Health = enmey.Health;
            DashCounter++;
            int lane = 0;
            do
            {
                lane = Random.Range(5, 9) * 2;
   
                    TarPos = new Vector3(transform.position.x, transform.position.y, lane);
                
                
            } while (lane == Mathf.RoundToInt(transform.position.z));
        }
    }

    public void Shoot()
    {
        GameObject target = FindTheSameWayPlants();
        if (target == null)
        {
            return;
        }
        // The fire point and the bullet prefab are chosen independently, and the bullet aims at
        // the target's position at the moment of firing.
        var randomIndex=Random.Range(0, firePOints.Length);
        var bulletObj = Instantiate(bullets[Random.Range(0,bullets.Length)]);
        bulletObj.GetComponent<WitherBullet>().StartPos = firePOints[randomIndex].position;
        bulletObj.GetComponent<WitherBullet>().TargetPos = target.transform.position;
        bulletObj.transform.position = (firePOints[randomIndex].position);
        
    }

    /// <summary>
    /// Puts every Plants object plus the player into one array. It returns a random one lying
    /// within 6 units of the boss in z and between 0 and 15 units ahead in x.
    /// </summary>
    public GameObject FindTheSameWayPlants()
    {
        int count = 0;
        GameObject[] plants = GameObject.FindGameObjectsWithTag("Plants");
        GameObject[] newGameObjs = new GameObject[plants.Length+1];
        for (int i = 0; i < plants.Length; i++)
        {
            newGameObjs[i] = plants[i];
        }
        newGameObjs[plants.Length] = GameObject.FindGameObjectWithTag("Player");
        var targetplants = new GameObject[newGameObjs.Length];
        if (newGameObjs != null)
        {
            if (IsTheSameWay(newGameObjs))
            {
                for (int i = 0; i < newGameObjs.Length; i++)
                {
                    if (newGameObjs[i].transform.position.z < transform.position.z + 6&&
                        newGameObjs[i].transform.position.z > transform.position.z - 6&&
                        newGameObjs[i].transform.position.x - transform.position.x < 15f&&
                        newGameObjs[i].transform.position.x - transform.position.x > 0f)
                    {
                        targetplants[count] = newGameObjs[i];
                        count++;
                    }
                }
            }
        }

        // With count 0, Random.Range(0, 0) yields 0 and the empty first slot gives null, which
        // callers read as no target.
        return targetplants[Random.Range(0, count)];
    }

    public bool IsTheSameWay(GameObject[] plants)
    {
        int count = 0;
        for (int i = 0; i < plants.Length; i++)
        {
            if (plants[i].transform.position.z < transform.position.z + 6&&
                plants[i].transform.position.z > transform.position.z - 6&&
                plants[i].transform.position.x - transform.position.x < 15f&&
                plants[i].transform.position.x - transform.position.x > 0f)
            {
                count = 1;
                break;
            }
        }

        if (count == 1)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// A nonzero argument starts a dash: the box collider, invincibility and IsDashing turn on and
    /// the dash particles show. Zero turns them off and hides the particles 5 s later. Both cases
    /// clear Dash so the animation does not restart.
    /// </summary>
    public void EnableBox(int a)
    {

        animator.SetBool("Dash",false);
        var IsInvicible = a != 0;
        bcollider.enabled = IsInvicible;
        enmey.Invincible = IsInvicible;
        IsDashing = IsInvicible;
        if (IsInvicible)
        {
            DashPartical.SetActive(IsInvicible);
        }
        else
        {
            Invoke(nameof(SetSmokeF),5f);
        }

        
    }

    void SetSmokeF()
    {
        DashPartical.SetActive(false);
    }
    
    /// <summary>
    /// Spawns the final explosion, swaps the boss idle sounds, then deactivates this object and
    /// activates Phase2.
    /// </summary>
    public void ChangeState()
    {
        AnimBlock.SetActive(false);
        var boomObj=Instantiate(boom);
        SoundManager.Instance.audioSource.PlayOneShot(EXPLODE[Random.Range(0 , EXPLODE.Length)]);
        CameraMove.instance.IsCameraShake = true;
        boomObj.transform.position = transform.position;
        enmey.Invincible = false;
        bossIdleSounds[0].SetActive(false);
        bossIdleSounds[1].SetActive(true);
            
        
        gameObject.SetActive(false);    
        Phase2.SetActive(true);
        // Phase2's Health at this moment is recorded as the boss maximum.
        LevelManager.instance.BossEnemy = Phase2.GetComponent<Enemy>();
        LevelManager.instance.BossEnemyMaxHealth = Phase2.GetComponent<Enemy>().Health;

        
    }
}
