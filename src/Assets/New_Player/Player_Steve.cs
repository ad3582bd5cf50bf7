/*
 * Runs the player in a level. Each frame, Update sums the armour values from Player_Item, counts
 * down the potion and attack timers, applies fire and wither damage through Effect and Hurt, and
 * turns the body toward faceDir. FixedUpdate reads keys from InputCenter, or the joystick from
 * Handler, to set dir, the Run flag and the horizontal velocity. Other scripts call Hurt,
 * AddHealth, GotFireDam, GotWitherDam and the potion methods, and Sweep and Shoot start attacks.
 * Instance is set in Awake, and Start finds the two skin renderers by child name for MainSystem.
 */
using UnityEngine;

//关卡里的玩家：血量、护甲、状态效果、移动和朝向
public class Player_Steve : MonoBehaviour
{
    /// <summary>
    /// The last Player_Steve to wake. Sweep reads ATKMultiplier through it.
    /// </summary>
    public static Player_Steve Instance;

    [Header("状态")]
    public int Health = 20;//最多20，十颗心
    public int ArmValue;//护甲值，Player_Item.ArmValue之和
    public float AttackTimer;//攻击时朝向由Player_Item决定
    public int ATKMultiplier = 1;//力量药水时为2
    public bool isSelectSun;
    public bool IsWitherEffected;
    public bool IsInvincible;

    [Header("移动")]
    public float MoveSpeed = 5.5f;
    public bool IsShoot;
    public Vector3 faceDir;//玩家朝向

    [HideInInspector] public Animator _anim;
    [HideInInspector] public Transform PotionTransform;

    private Rigidbody _rigidbody;
    private Vector3 dir;//移动方向
    private bool IsMove;
    private SkinnedMeshRenderer[] Mat;

    private bool IsOnFire;
    private float FireTimer;//着火时间
    private float OnFireTimer;//每次烧伤的计时器
    private float WitherTimer;//凋零时间
    private float OnWitherTimer;//每次凋零伤害的计时器
    private float AntiTimer;//抗性药水剩余时间
    private float PowerTimer;//力量药水剩余时间

    void Awake()
    {
        Instance = this;
        _anim = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody>();
    }

    void Start()
    {
        Mat = new SkinnedMeshRenderer[2];
        Mat[0] = transform.Find("SimplePlayer.Body.Layer1").GetComponent<SkinnedMeshRenderer>();
        Mat[1] = transform.Find("SimplePlayer.Body.Layer2").GetComponent<SkinnedMeshRenderer>();
        ChangeSkin();
    }

    void Update()
    {
        //护甲值
        if (Player_Item.Instance != null)
        {
            // ArmValue is recomputed from zero each frame, so armour changes in Player_Item show
            // up on the next frame. Entries {2, 5, 6, 2} give 15.
            ArmValue = 0;
            for (int i = 0; i < Player_Item.Instance.ArmValue.Length; i++)
            {
                ArmValue += Player_Item.Instance.ArmValue[i];
            }
        }

        //药水
        if (AntiTimer > 0)
        {
            // Resistance only counts down; GotFireDam and GotWitherDam check it, so its end needs
            // no separate step.
            AntiTimer -= Time.deltaTime;
        }
        if (PowerTimer > 0)
        {
            PowerTimer -= Time.deltaTime;
            // The multiplier is reset only on the frame the timer crosses zero. A second
            // PowerPotion just restarts the 30 seconds.
            if (PowerTimer <= 0)
            {
                ATKMultiplier = 1;
            }
        }

        //着火：5秒，每0.6秒1点伤害；凋零：5秒，每秒1点伤害
        IsOnFire = Effect(IsOnFire, ref FireTimer, ref OnFireTimer, 0.6f);
        IsWitherEffected = Effect(IsWitherEffected, ref WitherTimer, ref OnWitherTimer, 1);

        //朝向：攻击时朝向怪物，否则朝向移动方向
        if (AttackTimer > 0)
        {
            AttackTimer -= Time.deltaTime;
        }
        // While AttackTimer runs, faceDir keeps its value even if the player moves. Afterwards it
        // follows dir, and standing still keeps the last direction.
        if (AttackTimer <= 0 && IsMove)
        {
            faceDir = dir;
        }
        Vector3 look = new Vector3(faceDir.x, 0, faceDir.z);
        if (look != Vector3.zero)
        {
            // Y is dropped so the body stays upright. Slerp with 7·deltaTime turns a fraction of
            // the remaining angle each frame, about 12% at 60 fps, so the turn eases in.
            transform.forward = Vector3.Slerp(transform.forward, look, 7 * Time.deltaTime);
        }
    }

    //持续5秒的效果，每隔every秒扣1点血，结束时返回false
    bool Effect(bool on, ref float timer, ref float tick, float every)
    {
        if (!on)
        {
            return false;
        }
        // timer is the effect's age and tick the time since the last damage, both passed by ref so
        // each effect keeps its own pair. Resetting tick to 0 drops the overshoot, so at 60 fps
        // fire deals about eight damage and wither about four.
        timer += Time.deltaTime;
        if (timer > 5)
        {
            timer = 0;
            tick = 0;
            return false;
        }
        tick += Time.deltaTime;
        if (tick > every)
        {
            tick = 0;
            Hurt(1);
        }
        return true;
    }

    void FixedUpdate()
    {
        if (InputCenter.instance.IsPhoneControll == false)
        {
            float v = 0;
            float h = 0;
            if (InputCenter.instance.L == true)
            {
                h = -1;
            }
            if (InputCenter.instance.R == true)
            {
                h = 1;
            }
            if (InputCenter.instance.Up == true)
            {
                v = 1;
            }
            if (InputCenter.instance.Down == true)
            {
                v = -1;
            }
            // Axes are negated: Left gives +x and Up gives -z. When opposite keys are both held, R
            // wins over L and Down over Up. ClampMagnitude keeps diagonals at length 1 instead of
            // 1.41.
            dir = Vector3.ClampMagnitude(new Vector3(-h, 0, -v), 1);
            if (InputCenter.instance.Up == true || InputCenter.instance.Down == true || InputCenter.instance.L == true || InputCenter.instance.R == true)
            {
                _anim.SetBool("Run", true);
                IsMove = true;
            }
            else
            {
                _anim.SetBool("Run", false);
                IsMove = false;
            }
            Vector3 dest = dir * MoveSpeed;
            // The Y velocity is kept so gravity still acts; only the horizontal part is replaced.
            _rigidbody.velocity = new Vector3(dest.x, _rigidbody.velocity.y, dest.z);
        }
        else
        {
            if (Handler.instance.InputImport.magnitude != 0)
            {
                // The joystick's x and y map to world -x and -z, the same flip the keys get.
                dir = Vector3.ClampMagnitude(-new Vector3(Handler.instance.InputImport.x, 0, Handler.instance.InputImport.y), 1);
                _anim.SetBool("Run", true);
                IsMove = true;
                // Magnitude 20 gives curve time 0.5, so with a linear curve the player moves at
                // half of MoveSpeed.
                float curveSpeed = InputCenter.instance.curve.Evaluate(Handler.instance.InputImport.magnitude / 40);
                Vector3 dest = dir * MoveSpeed * curveSpeed;
                _rigidbody.velocity = new Vector3(dest.x, _rigidbody.velocity.y, dest.z);
            }
            else
            {
                _anim.SetBool("Run", false);
                IsMove = false;
                _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, 0);
            }
        }
    }

    public void Hurt(int Dam)
    {
        if (!IsInvincible)
        {
            // Invincibility skips both the health loss and the armour wear. Health is not clamped
            // here, so it can fall below zero.
            Health -= Dam;
            if (HeartManager.instance != null)
            {
                HeartManager.instance.HurtTimer = 1.2f;//心抖动
            }
            foreach (ArmorSlot slot in FindObjectsOfType<ArmorSlot>())
            {
                // An ItemID of 0 counts as an empty armour slot, so only worn pieces lose one
                // durability per hit.
                if (slot.info.ItemID != 0)
                {
                    slot.info.ItemDurable--;//穿着的护甲磨损
                }
            }
        }
    }

    public void AddHealth(int Value)
    {
        // Healing is capped at 20, so 18 + 5 gives 20.
        Health = Mathf.Min(20, Health + Value);
        if (HeartManager.instance != null)
        {
            HeartManager.instance.HealTimer = 1.2f;
        }
    }

    public void GotFireDam()
    {
        if (AntiTimer <= 0)
        {
            // A repeat hit restarts the 5-second clock but leaves the damage tick running.
            FireTimer = 0;
            IsOnFire = true;
        }
    }

    public void GotWitherDam()
    {
        if (AntiTimer <= 0)
        {
            WitherTimer = 0;
            IsWitherEffected = true;
        }
    }

    //抗性药水：30秒内免疫着火和凋零
    public void AntiPotion()
    {
        AntiTimer = 30;
        IsOnFire = false;
        FireTimer = 0;
        OnFireTimer = 0;
        IsWitherEffected = false;
        WitherTimer = 0;
        OnWitherTimer = 0;
    }

    //力量药水：30秒内攻击翻倍
    public void PowerPotion()
    {
        ATKMultiplier = 2;
        PowerTimer = 30;
    }

    //挥剑：打开剑的攻击判定0.1秒，比最快的剑的冷却短
    public void Sweep()
    {
        // AttackTimer 0.2 holds faceDir for that long, so movement does not override the turn
        // toward the target.
        AttackTimer = 0.2f;
        _anim.SetBool("IsWave", true);
        Player_Item.Instance.targetsweep.gameObject.SetActive(true);
        Invoke("CloseSweep", 0.1f);
    }

    void CloseSweep()
    {
        Player_Item.Instance.targetsweep.gameObject.SetActive(false);
    }

    //拉弓，箭在动画事件Player_Item.Shoott里射出
    public void Shoot()
    {
        _anim.SetBool("IsRShoot", true);
        // Drawing the bow slows walking to 2; nothing in this class restores MoveSpeed.
        MoveSpeed = 2f;
        IsShoot = true;
    }

    public void ChangeSkin()
    {
        if (MainSystem.instance != null)
        {
            // Mat must already be filled, which is why ChangeSkin first runs from Start after the
            // lookups.
            MainSystem.instance.LoadPlayerSkin(Mat);
            MainSystem.instance.ChangePlayerSlim(Mat);
        }
    }
}
