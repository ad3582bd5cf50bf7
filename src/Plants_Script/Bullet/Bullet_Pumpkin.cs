/*
 * Flies a bullet along a quadratic Bezier curve from its spawn point to TarEnemy, arching up to
 * Height at the middle. TarEnemy must be set before Start and Lerpe must be set for it to move.
 * The last known target position is kept, so the bullet still ends its flight if the target is
 * gone. On a trigger it reacts to layer 8 (the enemy gets damage, and pumpkins also set it on
 * fire) and to layer 7, spawning HitPartical and sound, then removes itself.
 */
using UnityEngine;

public class Bullet_Pumpkin : MonoBehaviour
{

    public enum BulletType { pumpkin, pea };
    public BulletType type;

    [HideInInspector] public Enemy TarEnemy;
    public int Damage;
    public float Height;

    [HideInInspector] public Transform EnemyTrans;

    [HideInInspector] public Vector3 StartPos;
    [HideInInspector] public Vector3 MidTrans;


    /// <summary>
    /// This is the curve parameter t and grows by Lerpe per second. With Lerpe 2 the bullet reaches
    /// the target point after 0.5 seconds and keeps going past it along the curve if nothing is
    /// hit.
    /// </summary>
    [HideInInspector] public float BizerTimer;
    [HideInInspector] public float Lerpe;

    public AudioClip[] clips;

    public GameObject HitPartical;
    [HideInInspector] public Vector3 EnemyTransBuffer;

    // Start is called before the first frame update
    void Start()
    {
        StartPos = transform.position;

        EnemyTrans = TarEnemy.gameObject.GetComponent<Transform>();


    }

    // Update is called once per frame
    void Update()
    {
        // Unity's == treats a destroyed object as null, so once the target dies the buffer keeps
        // its last position.
        if (EnemyTrans != null)
        {
            //双重保险，避免目标死亡却没有发生碰撞，子弹穿过去的问题
            EnemyTransBuffer = EnemyTrans.position;
        }

        transform.Rotate(350 * Time.deltaTime, -30 * Time.deltaTime, 20 * Time.deltaTime);

        // The control point sits halfway between start and target in x and z at height Height.
        // Start (0,1,0), target (6,0,4) and Height 3 give (3,3,2).
        MidTrans = new Vector3(StartPos.x + (-(StartPos - EnemyTransBuffer).x) / 2, Height, StartPos.z + (-(StartPos - EnemyTransBuffer).z) / 2);


        BizerTimer += Lerpe * Time.deltaTime;
        float t = BizerTimer;

        //二阶贝塞尔曲线
        Vector3 buffer1 = (1 - t) * (1 - t) * StartPos;
        // The weights (1-t)², 2t(1-t) and t² always add up to 1. At t = 0.5 with the example
        // above, x = 0 + 1.5 + 1.5 = 3 and y = 0.25 + 1.5 + 0 = 1.75.
        Vector3 buffer2 = 2 * t * (1 - t) * MidTrans;
        Vector3 buffer3 = t * t * EnemyTransBuffer;


        Vector3 buffer4 = new Vector3();
        Vector3Plus(buffer1, buffer2, buffer3, out buffer4);

        if (type == BulletType.pumpkin)
        {
            // Pumpkins keep their starting z, so they arc only in the x-y plane; peas follow all
            // three axes.
            transform.position = new Vector3(buffer4.x, buffer4.y, StartPos.z);
        }
        if (type == BulletType.pea)
        {
            transform.position = new Vector3(buffer4.x, buffer4.y, buffer4.z);
        }


    }

    void Vector3Plus(Vector3 a, Vector3 b, Vector3 c, out Vector3 d)
    {
        d = new Vector3(a.x + b.x + c.x, a.y + b.y + c.y, a.z + b.z + c.z);
    }

    private void OnTriggerEnter(Collider other)
    {
        switch (type)
        {
            case BulletType.pumpkin:
                if (other.gameObject.layer == 8)
                {
                    //恢复火焰粒子的位置，不然它在第一次生成前是在原点的，需要先更改位置
                    HitPartical.transform.position = transform.position;
                    //生成粒子特效
                    Instantiate(HitPartical);
                    //给敌人施加火焰效果
                    other.gameObject.GetComponent<Enemy>().GotFireDam();

                    // Two clips are layered, one from slots 0–1 and one from slots 2–3, so pumpkin
                    // bullets need at least four clips.
                    SoundManager.Instance.audioSource.PlayOneShot(clips[UnityEngine.Random.Range(0, 2)]);
                    SoundManager.Instance.audioSource.PlayOneShot(clips[UnityEngine.Random.Range(2, 4)]);


                    //击中敌人后子弹消失，并造成伤害
                    Destroy(this.gameObject);
                    // Destroy takes effect at the end of the frame, so this damage call still runs
                    // on the hit enemy.
                    other.gameObject.GetComponent<Enemy>().Hurt(Damage);
                }
                if (other.gameObject.layer == 7)
                {
                    SoundManager.Instance.audioSource.PlayOneShot(clips[UnityEngine.Random.Range(0, 2)]);
                    SoundManager.Instance.audioSource.PlayOneShot(clips[UnityEngine.Random.Range(2, 4)]);
                    HitPartical.transform.position = transform.position;
                    Instantiate(HitPartical);
                    Destroy(this.gameObject);
                }

                break;

            case BulletType.pea:
                if (other.gameObject.layer == 8)
                {
                    //恢复火焰粒子的位置，不然它在第一次生成前是在原点的，需要先更改位置
                    HitPartical.transform.position = transform.position;
                    //生成粒子特效
                    Instantiate(HitPartical);
                    // Peas play a single clip picked from the whole array.
                    SoundManager.Instance.audioSource.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);

                    //击中敌人后子弹消失，并造成伤害
                    Destroy(this.gameObject);
                    other.gameObject.GetComponent<Enemy>().Hurt(Damage);
                }
                if (other.gameObject.layer == 7)
                {
                    SoundManager.Instance.audioSource.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);

                    //恢复火焰粒子的位置，不然它在第一次生成前是在原点的，需要先更改位置
                    HitPartical.transform.position = transform.position;
                    Instantiate(HitPartical);
                    Destroy(this.gameObject);
                }
                break;
        }




    }



}
