/*
 * Drives an Enderman-style enemy's hit reactions and death. Hurt subtracts damage, tints each
 * child skinned mesh red and plays a throttled hurt sound, and HurtReset restores white 0.2 s
 * later. Update watches Health and, the first frame it drops below zero, runs Death once, sets
 * IsDead and schedules DieSound. Death picks a death animation and schedules SummonSmokeAndStuff,
 * which spawns smoke and random drops and destroys the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy_ForEnderman : MonoBehaviour
{
    [Header("血量")]
    public int Health;
    [Header("音效")]
    public AudioClip[] HurtsSounds;
    public AudioClip[] DeathSounds;
    [Header("掉落物")]
    public GameObject[] FallenStuff;
    public float[] MaxFallCount;
    public float[] FallPercentage;

    [Header("死亡产生烟雾")]
    public GameObject DieSmoke;

    private Animator _animator;
    private Rigidbody rb;
    float audiotimer;
    [HideInInspector]
    public bool IsDead;

    public SkinnedMeshRenderer[] Skinmeshrenderer;

    [Header("各种时间延迟")]
    public int 有多少死亡动画 = 2;
    public float 死亡声音发出时间 = 0.7f;
    public float 掉落延迟时间 = 2f;


    // Start is called before the first frame update
    void Start()
    {
        audiotimer = Time.time;
        _animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        // Sized to childCount so index i matches child i; children without a SkinnedMeshRenderer
        // leave a null slot that Hurt and HurtReset skip.
        Skinmeshrenderer = new SkinnedMeshRenderer[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<SkinnedMeshRenderer>() != null)
            {
                Skinmeshrenderer[i] = transform.GetChild(i).gameObject.GetComponent<SkinnedMeshRenderer>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The check is strictly below zero, so a Health of exactly 0 does not kill; IsDead keeps
        // this branch to a single run.
        if (!IsDead && Health < 0)
        {
            Death();
            IsDead = true;
            Invoke("DieSound", 死亡声音发出时间);
        }
    }

    public void Hurt(int Dam)
    {
        Health -= Dam;
        _animator.SetBool("IsHurt", true);
        // Throttles hurt sounds to one per 0.4 s however often Hurt is called, while the animation
        // flag and red tint still apply on every hit.
        if (audiotimer + 0.4f < Time.time)
        {
            Invoke("HurtSound", 0.1f);
            audiotimer = Time.time;
        }
        Invoke("HurtReset", 0.2f);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (Skinmeshrenderer[i] == null)
            {
                continue;
            }
            Skinmeshrenderer[i].material.color = Color.red;
        }
    }

    void HurtReset()
    {
        _animator.SetBool("IsHurt", false);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (Skinmeshrenderer[i] == null)
            {
                continue;
            }
            Skinmeshrenderer[i].material.color = Color.white;
        }
    }

    void Death()
    {
        // The int overload of Random.Range excludes its max, so with 有多少死亡动画 = 2 IsDie is 1 or 2.
        _animator.SetInteger("IsDie", Random.Range(1, 有多少死亡动画 + 1));
        // Assigning replaces any earlier constraints, and Y position is then frozen as well, so
        // the body neither drops nor turns about Y during the death animation.
        rb.constraints = RigidbodyConstraints.FreezeRotationY;
        rb.constraints |= RigidbodyConstraints.FreezePositionY;
        Invoke("SummonSmokeAndStuff", 掉落延迟时间);
    }

    void SummonSmokeAndStuff()
    {
       
        DieSmoke.transform.position = new Vector3(transform.position.x, 5, transform.position.z);
        Instantiate(DieSmoke);
        // Destroy takes effect at the end of the frame, so the drop loop below can still read this
        // transform's position.
        Destroy(gameObject);
        for(int i=0;i<FallenStuff.Length;i++)
        {
            // This is the float Random.Range. For MaxFallCount 3 it may give 2.4, and j < 2.4 then
            // runs three rolls. Each roll spawns only when its draw falls below FallPercentage[i].
            float fallCount = Random.Range(1, MaxFallCount[i]);//掉落数量只随机一次
            for(int j=0;j<fallCount; j++)
            {
                // The prefab's own transform is moved and rotated before Instantiate so the clone
                // spawns with this jittered pose.
                FallenStuff[i].transform.position = new Vector3(transform.position.x + Random.Range(0.0f, 0.3f), Random.Range(5f, 5.7f), transform.position.z + Random.Range(0f, 0.3f));
                FallenStuff[i].transform.eulerAngles = new Vector3(Random.Range(-30,30),Random.Range(0,360),Random.Range(-30, 30));
                if (Random.Range(0,1.0f)<FallPercentage[i])
                {
                    Instantiate(FallenStuff[i]);
                }
            }
        }
    }

    public void HurtSound()
    {
        SoundManager.Instance.audioSource_lower.PlayOneShot(HurtsSounds[UnityEngine.Random.Range(0, HurtsSounds.Length)]);
    }

    void DieSound()
    {
        SoundManager.Instance.audioSource_lower.PlayOneShot(DeathSounds[UnityEngine.Random.Range(0, DeathSounds.Length)]);
    }
}
