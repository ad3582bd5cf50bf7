/*
 * Walking enemy that stops within 2 units of a layer-10 object and switches its animator to the
 * explode state. The public methods below carry out the explosion: sound cues, an activated damage
 * box, a camera shake, the kill count and self-destruction. Its movement is scaled by the shared
 * Enemy's block and soul multipliers, and a death through Enemy zeroes its speed and disables its
 * collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_Creeper : MonoBehaviour
{
    private Enemy enemy;

    private Rigidbody rb;//刚体附件
    private Collider _collider;

    public GameObject BoomBox;

    private Animator _animator;

    public float MoveSpeed;//恒定向前移动速度
    private float NowSpeed;//当前速度
    public Transform RayOrigin;//射线初始位置
    [Header("音效")]
    public AudioClip ReadyBoom;//引爆声音
    public AudioClip[] BoomSound;//爆炸声音
    [Header(" 粒子特效")]
    public GameObject Partical;//爆炸粒子效果

    public enum CreeperType { normal, Fire }
    public CreeperType type;

    [Space(10)]
    public bool IsShow;//是否作为图鉴播放

    void Start()
    {
        //在图鉴场景Atalas中则IsShow为True
        if (SceneManager.GetActiveScene().name == "Atalas")
        {
            IsShow = true;
        }

        //获取绑定的组件
        _animator = GetComponent<Animator>();
        enemy = GetComponent<Enemy>();
        rb = GetComponent<Rigidbody>();
        // Looks up only a CapsuleCollider, unlike the other enemies.
        _collider = GetComponent<CapsuleCollider>();

        if (!IsShow)
        {
            _animator.SetBool("IsRun", true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (IsShow && CameraMove.instance.IsStart)
        {
            Destroy(gameObject); 
        }

        if (enemy.IsDead)
        {
            // Zeroing MoveSpeed makes NowSpeed 0 on following frames, since FixedUpdate here does
            // not check IsDead.
            MoveSpeed = 0f;
            _collider.enabled = false;
        }

        RaycastHit hit;
        if (Physics.Raycast(new Ray(RayOrigin.position, new Vector3(1, 0, 0)), out hit, 2, 1 << 10))
        {
            NowSpeed = 0f;
            // Once nothing is in range, IsBoom is set back to false.
            _animator.SetBool("IsBoom", true);
        }
        else
        {
            NowSpeed = MoveSpeed;
            _animator.SetBool("IsBoom", false);
        }
    }
    private void FixedUpdate()
    {
        if (!IsShow)
        {
            rb.velocity = new Vector3(NowSpeed * enemy.BlockLimitSpeed * enemy.SoulLimit, rb.velocity.y, rb.velocity.z);
        }
    }

    #region Code_AutoCode
    public void EnableBox()
    {
        CameraMove.instance.IsCameraShake = true;//爆炸的震动相机
        BoomBox.SetActive(true);
        // The explosion counts as a kill by itself; the object is removed 0.1 s later.
        LevelManager.instance.MonsterKillCount++;
        Destroy(gameObject, 0.1f);
    }
    public void SoundReadyBoom()
    {
        SoundManager.Instance.audioSource.PlayOneShot(ReadyBoom);
    }
    public void SoundBoom()
    {
        if (type == CreeperType.normal)
        {
            // The normal type moves the particle prefab to the creeper and clones it there; the
            // Fire type plays only the sound.
            Partical.transform.position = transform.position;
            Instantiate(Partical);
            SoundManager.Instance.audioSource.PlayOneShot(BoomSound[Random.Range(0, BoomSound.Length)]);//随机声音
        }
        if (type == CreeperType.Fire)
        {
            SoundManager.Instance.audioSource.PlayOneShot(BoomSound[Random.Range(0, BoomSound.Length)]);//随机声音

        }
    }
    #endregion
}
