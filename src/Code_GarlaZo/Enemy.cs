/*
 * Shared health, status-effect and death handling for an enemy. The per-type enemy scripts on the
 * same object read its IsDead, IsShow, SoulLimit and BlockLimitSpeed to scale or stop their own
 * movement. Each frame, Update ticks the soul slowdown, idle sounds, burning and the
 * block-under-feet check, then turns Health at or below zero into a single Death call. Hurt is the
 * entry for damage: it subtracts health, spaces out hurt sounds and tints the renderers red, and
 * HurtReset later repaints them white or soul-brown. Death plays a random death animation, and
 * after 掉落延迟时间 seconds SummonSmokeAndStuff spawns smoke and drops, counts the kill and destroys
 * the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy : MonoBehaviour
{
    public MonsterData _data;

    //敌人血量
    [Header("血量")]
    public int Health;
    //受伤声音
    [Header("音效")]
    public AudioClip[] HurtsSounds;
    //死亡声音
    public AudioClip[] DeathSounds;
    public AudioClip[] IdleSounds;
    [Header("各种时间延迟")]
    public int 有多少死亡动画 = 2;
    public float 死亡声音发出时间 = 0.7f;
    public float 掉落延迟时间 = 2f;
    //掉落物
    [Header("掉落物")]
    public GameObject[] FallenStuff;
    /// <summary>
    /// Read in parallel with FallenStuff: entry i is the upper bound of the roll count for drop i,
    /// so this array needs at least FallenStuff.Length entries.
    /// </summary>
    public float[] MaxFallCount;
    /// <summary>
    /// Per-roll chance in 0..1 for FallenStuff[i]; each roll compares a fresh Random.Range(0f, 1f)
    /// against it.
    /// </summary>
    public float[] FallPercentage;
    //死亡烟雾
    [HideInInspector]
    public GameObject DieSmoke;

    [Header("是否手动选择Animator组件")]
    public bool IsSelectAnimator;
    public Animator _animator;

    private Rigidbody rb;

    /// <summary>
    /// Time of the last hurt sound; Hurt compares it with Time.time to space sounds 0.4 s apart for
    /// normal enemies and 1 s apart for bosses.
    /// </summary>
    private float audiotimer;
    private float audiiotimer_Idle;
    /// <summary>
    /// Seconds to wait between idle sounds: the first wait is 20 to 29 s from Start, and later
    /// waits are 10 to 19 s.
    /// </summary>
    private float IdleSoundBetween;

    [HideInInspector]
    public bool IsDead;

    [Header("是否手动选择Renderer组件")]
    public SkinnedMeshRenderer[] Skinmeshrenderer;
    public MeshRenderer[] meshRenderers;
    public bool SelectMaterialByhand;

    [Header("怪物类型说明")]
    public bool IsBoss;//是否为BOSS
    public bool IsZombiePig, IsGhast, IsPigLin;//BOSS下的各个类型
    public bool Invincible;

    public bool IsShow;
    [HideInInspector]
    public float HurtTimer;
    [Header("状态")]
    [HideInInspector]
    public bool IsSoulDamaged;//是否受灵魂伤害
    [HideInInspector]
    public float SoulLimit;//速度
    private float SoulTimer;
    public bool AntiSoulDam;//是否免疫

    public bool DeadNotCancleRb;//死亡时不取消Rb约束项

    public bool AntiFire;

    private float FireTimer;//着火时间
    [HideInInspector]
    public bool IsOnFire;//是否在着火

    public GameObject Fire;

    private float OnFireTimer;//每秒计时器

    [HideInInspector]
    public float BlockLimitSpeed;//走在不同方块上移动速度不同

    /// <summary>
    /// True while GridCheck finds magma underfoot; it keeps the 0.6 s burn ticks going even when
    /// IsOnFire is false.
    /// </summary>
    private bool UnstopFire;//自身在持续着火

    public float AutoJumpOffSet;//射线偏移量/跳跃高度
    public bool IsAutoJump = true;
    public float AutoJumpRayLength = 0.4f;//自动跳跃的射线长度
    /// <summary>
    /// Latch so that stepping onto magma deals one immediate hit; GridCheck clears it once the
    /// enemy stands on anything else or on nothing.
    /// </summary>
    private bool FirstFrieDam;//第一次受到岩浆伤害


    private void Awake()
    {
        //判断当前场景是否为图鉴场景
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            //图鉴场景的敌人未互动之前不会有行为
            IsShow = true;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        //加载死亡烟雾
        DieSmoke = Resources.Load("DiePartical") as GameObject;

        // Both multipliers start at 1, so movement is unscaled until a status effect or a block
        // changes them.
        SoulLimit = 1;
        BlockLimitSpeed = 1;

        //怪声间隔
        IdleSoundBetween = Random.Range(20, 30);

        //声音计时
        audiotimer = Time.time;
        audiiotimer_Idle = Time.time;


        if (!IsSelectAnimator)
        {
            _animator = GetComponent<Animator>();
        }

        rb = GetComponent<Rigidbody>();

        if (!SelectMaterialByhand)
        {
            // One slot per direct child, left null where a child has no SkinnedMeshRenderer; Hurt
            // and HurtReset loop over childCount with the same indices and skip the null slots.
            Skinmeshrenderer = new SkinnedMeshRenderer[transform.childCount];

            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<SkinnedMeshRenderer>() != null)
                {
                    Skinmeshrenderer[i] = transform.GetChild(i).gameObject.GetComponent<SkinnedMeshRenderer>();
                }
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        SoulDownSpeed();
        //判断怪物是否能发出怪物声，如果计时器计算时间到达给定的随机时间间隔，则随机播放怪物声
        IdleSound();

        ONnFireTimer();
        GridCheck();

        // Passing x = 25.6 counts as reaching the end: the lose flag is raised and the game is
        // paused by setting timeScale to 0.
        if (transform.position.x > 25.6f)
        {
            LoseUI.instance.IsLose = true;
            OpenBagButton.Instance.EnemyEnter = true;
            Time.timeScale = 0;//游戏暂停
        }


        //判断血量是否小于等于0即死亡，死亡后执行死亡方法，并延迟播放死亡音效
        if (!IsDead && Health <= 0)
        {
            // Death runs only once because IsDead is set right after it; the death sound plays
            // 死亡声音发出时间 seconds later through Invoke.
            Death();
            IsDead = true;
            Invoke("DieSound", 死亡声音发出时间);

        }
        //受伤计时器小于0.3时恢复颜色，IsHurt为false
        if (HurtTimer > 0)
        {
            HurtTimer -= Time.deltaTime;
        }
        // This runs on every frame the timer is under 0.3, including when the enemy was never
        // hurt, so HurtReset keeps repainting the base colour (white, or soul-brown while
        // IsSoulDamaged).
        if (HurtTimer < 0.3f)
        {
            HurtReset();
        }
    }

    public void AutoJump()
    {
        // Enemies advance along +x, so both rays look ahead in that direction.
        Vector3 dir = new Vector3(1, 0, 0);
        Ray ray1 = new Ray(new Vector3(transform.position.x, transform.position.y + AutoJumpOffSet, transform.position.z) + new Vector3(0, 1.6f, 0), dir);
        Ray ray2 = new Ray(new Vector3(transform.position.x, transform.position.y + AutoJumpOffSet, transform.position.z) + new Vector3(0, 0.2f, 0), dir);
        RaycastHit hit1;
        RaycastHit hit2;
        // Only layer 7, the layer GridCheck reads blocks from, is tested. A hit at 0.2 above the
        // base with no hit at 1.6 means a step low enough to climb, so an upward velocity of 3.5
        // is applied; a tall wall that hits both rays gives no jump.
        if (!Physics.Raycast(ray1,out hit1,AutoJumpRayLength, 1 << 7) && Physics.Raycast(ray2, out hit2, AutoJumpRayLength, 1 << 7))
        {
            rb.velocity = new Vector3(rb.velocity.x, 3.5f, rb.velocity.z);
        }
    }

    private void FixedUpdate()
    {
        if (IsAutoJump)
        {
            AutoJump();
        }
    }

    private void GridCheck()
    {
        RaycastHit hit;
        // Casts 2 units down from 0.5 above the pivot on layer 7; the collider it hits is expected
        // to carry a Grid component.
        if (Physics.Raycast(new Ray(new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), new Vector3(0, -1, 0)), out hit, 2, 1 << 7))
        {
            Grid grid = hit.collider.GetComponent<Grid>();
            if (grid.type == Grid.BlockType.magma)
            {
                UnstopFire = true;
                // With FirstFrieDam clear, stepping onto magma costs 1 health at once; later
                // damage comes from the 0.6 s ticks in ONnFireTimer.
                if (!FirstFrieDam && !AntiFire)
                {
                    FirstFrieDam = true;
                    Hurt(1);
                }

            }
            else
            {
                UnstopFire = false;
                FirstFrieDam = false;
            }
            if (grid.type == Grid.BlockType.Soul_Sand)
            {
                BlockLimitSpeed = 0.6f;
            }
            else
            {
                BlockLimitSpeed = 1;
            }
        }
        else
        {
            UnstopFire = false;
            FirstFrieDam = false;
            BlockLimitSpeed = 1;
        }
    }

    public void GotFireDam()
    {
        if (!AntiFire)
        {
            // Resets the burn clock, so a repeated ignition extends burning to 5 s from the latest
            // hit.
            FireTimer = 0;
            IsOnFire = true;
            Fire.SetActive(true);
        }

    }


    void ONnFireTimer()
    {
        if (IsOnFire)
        {
            FireTimer += Time.deltaTime;
            if (FireTimer > 5)
            {
                IsOnFire = false;
                FireTimer = 0;
                Fire.SetActive(false);
            }
        }
        // Reads as (IsOnFire && !AntiFire) || (!AntiFire && UnstopFire). Burning or standing on
        // magma deals 1 damage each time more than 0.6 s has accumulated, and both sources share
        // one accumulator, so they never stack.
        if (IsOnFire && !AntiFire || !AntiFire && UnstopFire)
        {
            OnFireTimer += Time.deltaTime;
            if (OnFireTimer > 0.6f)
            {
                OnFireTimer = 0;
                Hurt(1);
            }
        }
    }

    public void GotSoulDam()
    {
        ///area1 变灵魂状态
        //area1.5 减速
        //area2 动画减速
        if (!AntiSoulDam)
        {
            // A repeated soul hit restarts the 10 s window by zeroing SoulTimer.
            IsSoulDamaged = true;
            _animator.speed = 0.5f;
            SoulLimit = 0.5f;
            SoulTimer = 0;
        }
    }

    void SoulDownSpeed()//灵魂减速，动画速度减缓
    {
        //判断灵魂伤害是否为true
        if (IsSoulDamaged)
        {
            //若为true，则开启灵魂计时器，且计时器开始计算时间
            SoulTimer += Time.deltaTime;
            //判断灵魂计时器，如果大于10秒，再修改数值
            if (SoulTimer > 10)
            {
                //灵魂伤害状态 前提为 真
                IsSoulDamaged = false;
                //灵魂计时器
                SoulTimer = 0;
                //动画速度
                _animator.speed = 1;
                //限制速度
                SoulLimit = 1;
                // Called after IsSoulDamaged is cleared, so the renderers go from soul-brown back
                // to white.
                HurtReset();
            }
        }
    }
    public void Hurt(int Dam)
    {
        //判定是否无敌，若无敌，则不受伤害；不无敌，则扣除血量
        if (!Invincible)
        {
            Health -= Dam;
            // Non-boss hurt sounds go through HurtSound after 0.1 s, which also checks
            // SoundManager.EnemyHurtCan; boss sounds play at once, spaced 1 s apart, without that
            // check.
            if (audiotimer + 0.4f < Time.time && !IsBoss)
            {
                Invoke("HurtSound", 0.1f);
                audiotimer = Time.time;
            }

            if (audiotimer + 1f < Time.time && IsBoss)
            {
                SoundManager.Instance.audioSource.PlayOneShot(HurtsSounds[Random.Range(0, HurtsSounds.Length)]);
                audiotimer = Time.time;
            }

            /// <summary>
            ///  变色逻辑  
            /// </summary>
            HurtTimer = 0.5f;
            // The tint uses a red channel of 2, above the usual 0–1 range. The manual branch
            // paints every listed renderer; the automatic branch paints only the non-null child
            // slots.
            _animator.SetBool("IsHurt", true);
            if (!SelectMaterialByhand)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (Skinmeshrenderer[i] == null)
                    {
                        continue;
                    }
                    Skinmeshrenderer[i].material.color = new Color(2, 0, 0);
                }
            }
            else
            {
                for (int i = 0; i < meshRenderers.Length; i++)
                {
                    meshRenderers[i].material.color = new Color(2, 0, 0);

                }
                for (int i = 0; i < Skinmeshrenderer.Length; i++)
                {
                    Skinmeshrenderer[i].material.color = new Color(2, 0, 0);
                }
            }
        }
    }
    private void HurtReset()
    {
        _animator.SetBool("IsHurt", false);
        if (!SelectMaterialByhand)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (Skinmeshrenderer[i] == null)
                {
                    continue;
                }
                // While soul-damaged, the base colour is (0.5, 0.25, 0) instead of white, so the
                // soul tint survives hurt resets.
                if (!IsSoulDamaged)
                {
                    Skinmeshrenderer[i].material.color = Color.white;//恢复无色
                }
                else
                {
                    Skinmeshrenderer[i].material.color = new Color(0.5f, 0.25f, 0);
                }

            }
        }
        else
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                if (!IsSoulDamaged)
                {
                    meshRenderers[i].material.color = Color.white;//恢复无色
                }
                else
                {
                    meshRenderers[i].material.color = new Color(0.5f, 0.25f, 0);
                }

            }

            for (int i = 0; i < Skinmeshrenderer.Length; i++)
            {
                if (!IsSoulDamaged)
                {
                    Skinmeshrenderer[i].material.color = Color.white;//恢复无色
                }
                else
                {
                    Skinmeshrenderer[i].material.color = new Color(0.5f, 0.25f, 0);
                }
            }
        }
    }

    /// <summary>
    /// 怪物死亡，Rb约束
    /// </summary>
    void Death()
    {
        // The int overload excludes the upper bound, so with 有多少死亡动画 = 2 the animator gets 1 or 2.
        _animator.SetInteger("IsDie", Random.Range(1, 有多少死亡动画 + 1));

        //死亡时约束Rb
        if (!DeadNotCancleRb)
        {
            // The first assignment replaces all earlier constraints and the second adds the Y
            // position freeze, so only Y rotation and Y position end up frozen.
            rb.constraints = RigidbodyConstraints.FreezeRotationY;//冻结Y轴旋转
            rb.constraints |= RigidbodyConstraints.FreezePositionY;//冻结Y轴位置

        }
        Invoke("SummonSmokeAndStuff", 掉落延迟时间);
    }

    public void SummonSmokeAndStuff()
    {
        // Moves the loaded prefab itself and then clones it, so the smoke appears at the enemy's x
        // and z at a fixed height of 5.
        DieSmoke.transform.position = new Vector3(transform.position.x, 5, transform.position.z);
        Instantiate(DieSmoke);
        // Destroy takes effect at the end of the frame, so the kill count and the drop loop below
        // still run with this transform.
        Destroy(gameObject);
        LevelManager.instance.MonsterKillCount++;
        for (int i = 0; i < FallenStuff.Length; i++)
        {
            // The float overload includes both ends. With MaxFallCount[i] = 2.4, a roll of 1.7
            // runs j = 0 and 1, which gives 2 chances; the number of chances ranges from 1 up to
            // 2.4 rounded up, which is 3.
            float fallCount = Random.Range(1, MaxFallCount[i]);//掉落数量只随机一次
            for (int j = 0; j < fallCount; j++)
            {
                // As with the smoke, the prefab is repositioned and rotated before cloning, which
                // gives each drop a small random offset and tilt.
                FallenStuff[i].transform.position = new Vector3(transform.position.x + Random.Range(0, 0.3f), transform.position.y + Random.Range(0f, 0.7f), transform.position.z + Random.Range(0, 0.3f));
                FallenStuff[i].transform.eulerAngles = new Vector3(Random.Range(-30, 30), Random.Range(0, 360), Random.Range(-30, 30));

                if (Random.Range(0f, 1f) < FallPercentage[i])
                {

                    //掉落物为GameObject.Instantiate
                    GameObject g = GameObject.Instantiate(FallenStuff[i]);
                    /// <summary>
                     /// 随机物品的耐久
                    /// </summary>
                    if (g.GetComponent<Stuff>().Iteminfo.ItemDurable > 1)
                    {
                        // Only items whose durability is above 1 get a random durability between a
                        // third and a half of their maximum.
                        g.GetComponent<Stuff>().Iteminfo.ItemDurable = Random.Range(g.GetComponent<Stuff>().Iteminfo.ItemMaxDurable / 3, g.GetComponent<Stuff>().Iteminfo.ItemMaxDurable / 2);
                    }
                }

            }
        }
    }

    //随机播放怪声 & 怪声受限制 SoundManager.Instance.EnemyIdleCan
    void IdleSound()
    {

        // Needs both this enemy's own interval and the shared SoundManager gate; the play time is
        // then recorded on the shared manager.
        if (audiiotimer_Idle + IdleSoundBetween < Time.time && SoundManager.Instance.EnemyIdleCan)
        {
            audiiotimer_Idle = Time.time;
            IdleSoundBetween = Random.Range(10, 20);
            SoundManager.Instance.audioSource_lower.PlayOneShot(IdleSounds[Random.Range(0, IdleSounds.Length)]);
            SoundManager.Instance.EnemyIdleTimer = Time.time;
        }


    }
    /// <summary>
    /// Plays on the main source without the idle gate or timer.
    /// </summary>
    public void AtlasSound()
    {
        SoundManager.Instance.audioSource.PlayOneShot(IdleSounds[Random.Range(0, IdleSounds.Length)]);
    }
    public void HurtSound()//【受伤声】
    {
        if (SoundManager.Instance.EnemyHurtCan)
        {
            SoundManager.Instance.audioSource.PlayOneShot(HurtsSounds[Random.Range(0, HurtsSounds.Length)]);
            SoundManager.Instance.EnemyHurtTimer = Time.time;
        }
    }
    public void DieSound()//【死亡声】
    {
        // Death sounds use the same gate and timer as hurt sounds.
        if (SoundManager.Instance.EnemyHurtCan)
        {
            SoundManager.Instance.audioSource.PlayOneShot(DeathSounds[Random.Range(0, DeathSounds.Length)]);
            SoundManager.Instance.EnemyHurtTimer = Time.time;
        }
    }
}
