/*
 * Moves the overworld player and keeps its pose saved. FixedUpdate turns either InputCenter's key
 * flags or Handler's joystick vector into dir and a horizontal velocity, and adds its own downward
 * pull each physics step. Update runs the ground check, then the step-up jump, saves position and
 * rotation once a second, plays footsteps picked by the block underfoot, and turns the body toward
 * dir. RayTest must run before AutoJump because it sets the CantJump flag that AutoJump reads.
 * Awake must build the per-scene key before Start, which reloads the saved pose only if that key
 * exists.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Awake stores the component in a static instance so other scripts, such as Portal, can call
/// SaveData on the current player.
/// </summary>
public class OverWorld_STEVE : MonoBehaviour
{
    /// <summary>
    /// Serializable exposes Pos and Rot to JsonUtility, which turns this pair into the saved string
    /// and back.
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        public Vector3 Pos;
        public Vector3 Rot;
    }



    public static OverWorld_STEVE instance;
    #region 移动
    private Rigidbody _rigidbody;//刚体
    private Animator _anim;//动画控制器
    [HideInInspector] public Vector3 dir;//移动方向
    [HideInInspector] public bool IsMove;//是否在移动
    public float MoveSpeed;//移动速度
    public AnimationCurve curve;//移动速率曲线
    #endregion
    #region 音频
    public AudioClip[] walksound_grass;//走路声
    public AudioClip[] walksound_stone;//走路声
    /// <summary>
    /// Holds the Time.time of the last footstep; Update plays the next one only 0.3 seconds later.
    /// </summary>
    private float WalkTimer;//走路声的计时器
    #endregion
    #region 存档
    /// <summary>
    /// Built in Awake from "Player" plus the active scene name, so each scene keeps its own saved
    /// pose.
    /// </summary>
    private string key;
    /// <summary>
    /// Adds up deltaTime until it passes 1, then resets to zero after each save.
    /// </summary>
    float SaveTimer;
    #endregion
    #region 跳跃
    public bool IsAutoJump;//开关，是否开启自动跳跃
    public bool CantJump;//开关，是否在地面，能否跳跃

    /// <summary>
    /// RayUP and RayDOWN are the start points of the upper and lower rays that AutoJump casts along
    /// dir.
    /// </summary>
    public Transform RayUP;//射线起始点
    public Transform RayDOWN;//射线起始点

    public int JunpForce;//跳跃力度
    #endregion
    #region 皮肤

    public SkinnedMeshRenderer[] Mat;
    #endregion


    private void Awake()
    {
        instance = this;
        _anim = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody>();
        key = "Player" + SceneManager.GetActiveScene().name;//玩家存档的键
    }




    /// <summary>
    /// Start calls this only when PlayerPrefs holds the key, so the loaded string is always a saved
    /// entry.
    /// </summary>
    public void LoadData()
    {
        PlayerData player = JsonUtility.FromJson<PlayerData>(SaveSystem.LoadByPref(key));
        transform.position = player.Pos;
        transform.eulerAngles = player.Rot;
    }
    public void SaveData()
    {
        PlayerData player = new PlayerData();
        player.Pos = transform.position;
        player.Rot = transform.eulerAngles;
        SaveSystem.SaveByPref(key, player);

    }
    /// <summary>
    /// With the key gone, the next Start skips LoadData and the player keeps its placed position.
    /// </summary>
    public void CleanData()
    {
        PlayerPrefs.DeleteKey(key);
    }
    /// <summary>
    /// Jumps only when grounded, and only when the lower ray hits layer 9 within 0.5 and the upper
    /// ray does not. That is a block at foot height with free space above it. x and z velocity are
    /// kept and y is set straight to JunpForce.
    /// </summary>
    public void AutoJump()
    {//自动跳跃
        if (CantJump == false)
        {
            Ray _rayUP = new Ray(RayUP.position, dir);
            Ray _rayDOWN = new Ray(RayDOWN.position, dir);
            RaycastHit hitUP;
            RaycastHit hitDOWN;

            if (Physics.Raycast(_rayUP, out hitUP, 0.5f, 1 << 9) == false && Physics.Raycast(_rayDOWN, out hitDOWN, 0.5f, 1 << 9))
            {
                //开始跳
                _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, JunpForce, _rigidbody.velocity.z);

            }
        }
    }

    /// <summary>
    /// The ray starts 0.2 above the pivot and is 0.3 long, so it reaches 0.1 below the feet; a hit
    /// on layer 9 counts as grounded.
    /// </summary>
    public void RayTest()
    {//射线检测在不在地面，不在则不能跳跃。
        RaycastHit hit;
        if (Physics.Raycast(new Ray(new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z), Vector3.down), out hit, 0.3f, 1 << 9))
        {
            CantJump = false;
        }
        else
        {
            CantJump = true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start replaces any array set in the Inspector with the renderers of the two named child
        // layers.
        Mat = new SkinnedMeshRenderer[2];
        Mat[0] = transform.Find("SimplePlayer.Body.Layer1").GetComponent<SkinnedMeshRenderer>();
        Mat[1] = transform.Find("SimplePlayer.Body.Layer2").GetComponent<SkinnedMeshRenderer>();
        ChangeSkin();
        if (PlayerPrefs.HasKey(key))
        {
            LoadData();
        }
        // The movement curve comes from InputCenter, so a curve set on this component is
        // overwritten.
        curve = InputCenter.instance.curve;//获取摇杆曲线
        WalkTimer = Time.time;//获取时间
        // With timeScale at 0, FixedUpdate and every deltaTime-based timer here would stop, so the
        // player could not move or save.
        Time.timeScale = 1;//传送门暂停了时间

    }

    public void ChangeSkin()
    {
        MainSystem.instance.LoadPlayerSkin(Mat);
        MainSystem.instance.ChangePlayerSlim(Mat);
    }

    // Update is called once per frame
    void Update()
    {
        // Order matters: RayTest refreshes CantJump before AutoJump reads it in the same frame.
        RayTest();
        AutoJump();
        SaveTimer += Time.deltaTime;
        if (SaveTimer > 1)
        {
            SaveTimer = 0;
            SaveData();
        }

        Vector3 upPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        RaycastHit hit;//脚下的方块
        // The ray starts 0.5 above the pivot and reaches 5 down on layer 9. A step sounds only
        // while moving and only if more than 0.3 seconds have passed since the last one.
        if (Physics.Raycast(new Ray(upPos, Vector3.down), out hit, 5f, 1 << 9) && IsMove == true && WalkTimer + 0.3f < Time.time)
        {
            WalkTimer = Time.time;
            // Grass_Block and Dirt_Path both use the grass clips; blocks with any other name play
            // nothing.
            if (hit.collider.name == ("Grass_Block"))
            {
                SoundManager.Instance.audioSource.PlayOneShot(walksound_grass[UnityEngine.Random.Range(0, walksound_grass.Length)]);

            }
            if (hit.collider.name == ("Dirt_Path"))
            {
                SoundManager.Instance.audioSource.PlayOneShot(walksound_grass[UnityEngine.Random.Range(0, walksound_grass.Length)]);

            }
            if (hit.collider.name == ("Stone"))
            {
                SoundManager.Instance.audioSource.PlayOneShot(walksound_stone[UnityEngine.Random.Range(0, walksound_stone.Length)]);

            }
        }
        // Each frame turns the facing 7 times deltaTime of the way toward dir, so the turn speed
        // does not depend on frame rate.
        transform.forward = Vector3.Slerp(transform.forward, dir, 7 * Time.deltaTime);//改变玩家朝向
    }






    private void FixedUpdate()
    {
        // Runs before any velocity is set this step, and the movement code below keeps y, so the
        // extra pull adds up with Unity's own gravity.
        AddGravity();

        if (InputCenter.instance.IsPhoneControll == false)
        {
            float v = 0;
            float h = 0;
            // Later checks win: holding L and R gives h = 1, and holding Up and Down gives v = -1.
            if (InputCenter.instance.L == true)
            {
                h = -1;
            }
            if (InputCenter.instance.R == true)
            {
                h = 1;
            }
            if (InputCenter.instance.L == false && InputCenter.instance.R == false)
            {
                h = 0;
            }
            if (InputCenter.instance.Up == true)
            {
                v = 1;

            }
            if (InputCenter.instance.Down == true)
            {
                v = -1;
            }
            if (InputCenter.instance.Up == false && InputCenter.instance.Down == false)
            {
                v = 0;
            }
            // Both axes are negated: Up alone gives dir (0,0,-1) and R alone gives (-1,0,0).
            dir = new Vector3(-h, 0, -v);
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
            // A diagonal such as (-1,0,-1) has length about 1.414 and is cut to 1, so diagonal
            // moves are no faster. Top speed is MoveSpeed × 1.4.
            dir = Vector3.ClampMagnitude(dir, 1);
            Vector3 dest = dir * MoveSpeed * 1.4f;
            // Only x and z are replaced; y is kept so gravity and jumps carry on.
            _rigidbody.velocity = new Vector3(dest.x, _rigidbody.velocity.y, dest.z);
        }
        else
        {
            // dir changes only while the stick is moved, so after release the player keeps facing
            // the last direction.
            if (Handler.instance.InputImport.magnitude != 0)
            {
                dir = Vector3.ClampMagnitude(-new Vector3(Handler.instance.InputImport.x, 0, Handler.instance.InputImport.y), 1);
            }

            if (Handler.instance.InputImport.magnitude == 0)
            {
                _anim.SetBool("Run", false);
                IsMove = false;

            }

            if (Handler.instance.InputImport.magnitude != 0)
            {
                _anim.SetBool("Run", true);
                IsMove = true;

            }
            // The stick magnitude is divided by 40, so an offset of 20 reads the curve at 0.5 and
            // an offset of 40 reads it at 1.
            float curveSpeed = curve.Evaluate(Handler.instance.InputImport.magnitude / 40);

            if (Handler.instance.InputImport.magnitude != 0)
            {
                Vector3 dest = dir * MoveSpeed * curveSpeed * 1.4f;
                _rigidbody.velocity = new Vector3(dest.x, _rigidbody.velocity.y, dest.z);
            }


            if (Handler.instance.InputImport.magnitude == 0)
            {
                // A stick at rest stops horizontal motion at once and leaves vertical speed alone.
                _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, 0);
            }

        }


    }



    /// <summary>
    /// Takes 1 off vertical speed each call; FixedUpdate calls it every physics step, which is 50
    /// per second at the default 0.02 s step.
    /// </summary>
    public void AddGravity()
    {
        _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, _rigidbody.velocity.y - 1, _rigidbody.velocity.z);

    }



}
