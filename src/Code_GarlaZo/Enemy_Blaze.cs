/*
 * Drives a floating enemy that shoots fire, working alongside the shared Enemy component. It
 * hovers in a height band measured from the block beneath it, drifts forward on x while weaving
 * sideways on z, and fires volleys of fireballs at plants or the player in its lane. Update steers
 * the target directions and schedules fire, and FixedUpdate turns them into a velocity each
 * physics step. In the atlas scene it stays until the camera starts, then removes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_Blaze : MonoBehaviour
{
    private Enemy enemy;

    /// <summary>
    /// Vertical direction factor between -1 and 1, eased by ChangeState.
    /// </summary>
    private float FloatToward = 1;//默认向上飘

    private float RandomWAlkToward = 1;//默认向前走

    private int TargetRandomWalkToward = 1;//朝向目标方向

    public Transform FireTransform;//火球发射点
    private Transform TargetTrans;//火球发射目标点

    public Transform[] BodyPartRotate;//火球人自转的3个盘（部件）

    private Rigidbody rb;

    public float FloatMinHeight;//漂浮的最小高度
    public float FloatMaxHeight;//漂浮的最大高度

    /// <summary>
    /// Overwritten every frame by CheckGroundHeiht, so values set in the inspector do not persist.
    /// </summary>
    [SerializeField]
    private float MinHeight;//漂浮的最小高度偏移量
    [SerializeField]
    private float MaxHeight;//漂浮的最大高度偏移量

    public float FloatSpeed;//漂浮速度

    public float MoveSpeed;//火球人移动的最大速度
    private float NowSpeed;//当前速度

    public float RandomWalkSpeed;//横向移动的速度
    public bool IsShow;
    public int Damage;

    public GameObject FireBall;

    private float RandomTimer;//横向移动结束后，转身移动的计时器
    private float RandomStart;//横向移动结束后，转身移动的随机时间

    private float HeightOffSet;//高度偏离值

    private float FireTimer;//发射攻击后的计时器

    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }
        rb = GetComponent<Rigidbody>();
        enemy = GetComponent<Enemy>();
        // The int range gives 5 or 6 seconds before the next sideways turn.
        RandomStart = Random.Range(5, 7);
        FireTimer = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        CheckGroundHeiht();


        // Atlas copies are removed once the camera reports that the game has started.
        if (IsShow && CameraMove.instance.IsStart)
        {
            Destroy(gameObject); 
        }


        BodyPartRotate[0].transform.Rotate(0, 100 * Time.deltaTime, 0);
        BodyPartRotate[1].transform.Rotate(0, -90 * Time.deltaTime, 0);
        BodyPartRotate[2].transform.Rotate(0, 80 * Time.deltaTime, 0);

        ChangeState();

        RandomTimer += Time.deltaTime;

        if (RandomTimer > RandomStart)
        {
            ChangeRandomWalkToward();
            RandomStart = Random.Range(5, 7);
            RandomTimer = 0;
        }
        // Eases the sideways factor toward ±1 at a rate of 3 per second, so turns curve instead of
        // snapping.
        RandomWAlkToward = Mathf.Lerp(RandomWAlkToward, TargetRandomWalkToward, 3 * Time.deltaTime);
        // A volley is four shots at 0, 0.3, 0.6 and 0.9 s, at most once every 4 s; each delayed
        // Fire searches again and does nothing if no target remains.
        if (FindTheSameWayPlants() != null && FireTimer + 4f < Time.time)
        {
            Fire();
            Invoke("Fire", 0.3f);
            Invoke("Fire", 0.6f);
            Invoke("Fire", 0.9f);
            FireTimer = Time.time;
        }

        // Below x = 4 the speed is fixed at 2, whatever MoveSpeed is.
        if (transform.position.x < 4)
        {
            NowSpeed = 2f;
        }
        else
        {
            NowSpeed = MoveSpeed;
        }
    }

    void CheckGroundHeiht()
    {
        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position, new Vector3(0, -1, 0)), out hit, 50, 1 << 7))
        {
            // The offset is the hit block's y minus 5, so a block at y = 6 raises the band by 1:
            // with FloatMinHeight 2 the lower edge becomes 2 + 1 + 0.5 = 3.5. If nothing is hit,
            // the previous offset stays.
            HeightOffSet = hit.transform.position.y - 5;
        }
        MinHeight = FloatMinHeight + HeightOffSet + 0.5f;
        MaxHeight = FloatMaxHeight + HeightOffSet + 0.5f;
    }

    private void FixedUpdate()
    {
        Move();
    }

    public void Fire()
    {
        GameObject target = FindTheSameWayPlants();
        if (target == null)
        {
            return;
        }
        TargetTrans = target.transform;
        // The prefab's own fields and position are set before cloning, so the clone starts at the
        // fire point aimed at the target's current position.
        FireBall.GetComponent<FireBall>().StartPos = FireTransform.position;
        FireBall.GetComponent<FireBall>().TargetPos = TargetTrans.position;
        FireBall.transform.position = FireTransform.position;
        GameObject fb = Instantiate(FireBall);
        fb.GetComponent<FireBall>().IsBlazeFireBall = true;
    }

    void Move()
    {
        if (!enemy.IsShow && !IsShow && !enemy.IsDead)
        {
            // Unlike the ground enemies, this velocity ignores SoulLimit and BlockLimitSpeed.
            rb.velocity = new Vector3(NowSpeed, FloatToward * FloatSpeed, RandomWalkSpeed * RandomWAlkToward);
        }
        if (enemy.IsShow)//图鉴展示中则静止
        {
            rb.velocity = Vector3.zero;
        }
    }

    void ChangeState()//状态改变
    {
        // Easing happens only outside the band, so inside it the direction keeps its last value
        // and the enemy bobs between MinHeight and MaxHeight.
        if (transform.position.y < MinHeight)//飘起来
        {
            FloatToward = Mathf.Lerp(FloatToward, 1, 3 * Time.deltaTime);
        }
        if (transform.position.y > MaxHeight)//下沉
        {
            FloatToward = Mathf.Lerp(FloatToward, -1, 3 * Time.deltaTime);
        }
        // Hard lane limits on z: above 18 it turns toward -z, and below 8 toward +z.
        if (transform.position.z > 18)//向右横向移动
        {
            TargetRandomWalkToward = -1;
        }
        if (transform.position.z < 8)//向左横向移动
        {
            TargetRandomWalkToward = 1;
        }
    }


    void ChangeRandomWalkToward()//左右横向移动转换
    {
        if (TargetRandomWalkToward == 1)
        {
            TargetRandomWalkToward = -1;
        }
        else if (TargetRandomWalkToward == -1)
        {
            TargetRandomWalkToward = 1;
        }
    }
    public GameObject FindTheSameWayPlants()//寻找同一路上前方的目标
    {
        int j = 0;
        GameObject[] plants = GameObject.FindGameObjectsWithTag("Plants");
        // The extra last slot holds the player, found by tag.
        GameObject[] thest = new GameObject[plants.Length + 1];
        for (int i = 0; i < plants.Length; i++)
        {
            thest[i] = plants[i];
        }
        thest[plants.Length] = GameObject.FindGameObjectWithTag("Player");//查找标签为Player的游戏物体
        GameObject[] thest2 = new GameObject[thest.Length];


        if (thest != null && IsTheSameWay(thest))
        {
            for (int i = 0; i < thest.Length; i++)
            {
                // A candidate must be within 3 on z and between 0 and 8 ahead on x.
                if (thest[i].transform.position.z < transform.position.z + 3 && thest[i].transform.position.z > transform.position.z - 3
                    && thest[i].transform.position.x - transform.position.x < 8 && thest[i].transform.position.x - transform.position.x > 0)
                {
                    thest2[j] = thest[i];
                    j++;
                }
            }
        }
        // Picks uniformly among the j matches. With none, Random.Range(0, 0) returns 0 and that
        // slot is empty, so the result is null, which Fire and Update treat as no target.
        return thest2[Random.Range(0, j)];
    }
    /// <summary>
    /// Returns true as soon as any object passes the same lane-and-range test used in
    /// FindTheSameWayPlants.
    /// </summary>
    public bool IsTheSameWay(GameObject[] plants)//是否在同一条路上
    {
        int temp = 0;
        for (int i = 0; i < plants.Length; i++)
        {
            if (plants[i].transform.position.z < transform.position.z + 3 && plants[i].transform.position.z > transform.position.z - 3
                    && plants[i].transform.position.x - transform.position.x < 8 && plants[i].transform.position.x - transform.position.x > 0)
            {
                temp = 1;
                break;
            }


        }

        if (temp == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
