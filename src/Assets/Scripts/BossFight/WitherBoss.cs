/*
 * Runs the wither boss fight through an Animator integer named Attack and the attacks it leads to.
 * While the Enemy's IsShow is false, each frame two fixed raycasts feed timers that force attacks
 * 1 and 2. A difficulty-based timer picks attack 3, 4 or 5 whenever Attack is back at 0, and
 * attack 6 follows after more than four of those. Shots and bones land only on targets that
 * FindTheSameWayPlants finds in a window in front of the boss.
 */
using UnityEngine;

public class WitherBoss : MonoBehaviour
{
    public AudioClip musicforPhase2;
    public AudioClip[] clips;

    private Animator animator;
    public Transform[] firePOints;
    public GameObject[] bullets;

    [HideInInspector]
    public GameObject boneAttack;


    public GameObject WitherSkeleton;

    public GameObject[] HighEnergyLights;

    [SerializeField]
    int AnimInt;
    float AttackTimerDown;
    float AttackTimerUp;
    [SerializeField]
    float RandomAttackTimer;
    int AtkCount;

    public GameObject particlesys;
    public GameObject DiePartical;

    Enemy enemy;


    public GameObject him;

    public GameObject EnvironmentSound;

    void Start()
    {
        animator = GetComponent<Animator>();
        SoundManager.Instance.audioSource.PlayOneShot(clips[0]);
         MusicManager.instance.ChangeMusic(musicforPhase2);
        enemy = GetComponent<Enemy>();
        him.SetActive(false);

    }

    void Update()
    {
        if (!enemy.IsShow)
        {
            AnimInt = animator.GetInteger("Attack");
            RayCheckPlants();
            RayCheckPlants2();
            RanDomAttack();

            if (enemy.IsDead)
            {
                // Once dead, the boss eases toward a fixed point, closing about Time.deltaTime of
                // the remaining gap each frame.
                transform.position = Vector3.Lerp(transform.position, new Vector3(9, 8.4f, 13.9f), 1 * Time.deltaTime);
            }

        }


    }
    /// <summary>
    /// Casts a 6-unit ray from z 19.1 toward -z against layer 10 only. The timer grows only on
    /// frames with a hit and is not reset on a miss, so 8 seconds of hits in total set Attack to 1
    /// without waiting for Attack to be 0.
    /// </summary>
    void RayCheckPlants()
    {
        RaycastHit info;
        if (Physics.Raycast(new Ray(new Vector3(12, 5.4f, 19.1f), new Vector3(0, 0, -1)), out info, 6, 1 << 10))
        {
            AttackTimerDown += Time.deltaTime;
        }

        if (AttackTimerDown > 8)
        {
            AttackTimerDown = 0;
            animator.SetInteger("Attack", 1);

        }

    }
    /// <summary>
    /// Same as RayCheckPlants for a ray from z 6.3 toward +z, giving attack 2; because it runs
    /// second in Update, it wins if both timers fire in one frame.
    /// </summary>
    void RayCheckPlants2()
    {
        RaycastHit info;
        if (Physics.Raycast(new Ray(new Vector3(12, 5.4f, 6.3f), new Vector3(0, 0, 1)), out info, 6, 1 << 10))
        {
            AttackTimerUp += Time.deltaTime;
        }

        if (AttackTimerUp > 8)
        {
            AttackTimerUp = 0;
            animator.SetInteger("Attack", 2);

        }

    }

    void RanDomAttack()
    {
        int BossTimehh;

        if (!Setting.Instance.IsHardMode)
        {
            BossTimehh = 15;
        }
        else
        {
            BossTimehh = 10;

        }
        RandomAttackTimer += Time.deltaTime;
        if (RandomAttackTimer > BossTimehh)
        {

            // The timer keeps running until Attack is 0, so a random attack never cuts into
            // another; the int Random.Range(3, 6) gives 3, 4 or 5. The interval is 15 seconds in
            // normal mode and 10 in hard mode.
            if (animator.GetInteger("Attack") == 0)
            {
                RandomAttackTimer = 0;
                animator.SetInteger("Attack", Random.Range(3, 6));
                AtkCount++;
            }

        }
        // After the fifth random attack, attack 6 starts the next time Attack is 0.
        if (AtkCount > 4)
        {
            if (animator.GetInteger("Attack") == 0)
            {
                AtkCount = 0;
                animator.SetInteger("Attack", 6);
            }

        }

    }



    /// <summary>
    /// Setting Attack back to 0 lets RanDomAttack start its next attack, since both of its branches
    /// wait for 0.
    /// </summary>
    void SetATKAnimIntZero()
    {
        animator.SetInteger("Attack", 0);
    }


    #region 远程攻击
    void A3()
    {
        {
            if (FindTheSameWayPlants() != null)
            {
                Instantiate(boneAttack).transform.position = FindTheSameWayPlants().transform.position;

            }

        }
    }

    void AttackFive()
    {
        SoundManager.Instance.audioSource.PlayOneShot(Resources.Load("Sound/Plants/GB/GB发射") as AudioClip);
        SoundManager.Instance.audioSource.PlayOneShot(clips[0]);
        CameraMove.instance.IsCameraShake = true;
        for (int i = 0; i < HighEnergyLights.Length; i++)
        {
            HighEnergyLights[i].SetActive(true);

        }
    }
    void AttackFour()
    {

        CameraMove.instance.IsCameraShake = true;
        // Six skeletons drop from y 20 at z 8 to 18 in steps of 2, each at a random x from 8 to
        // 10, with 10 health, or 20 in hard mode.
        for (int i = 0; i < 6; i++)
        {
            GameObject WS = Instantiate(WitherSkeleton);
            WS.transform.position = new Vector3(Random.Range(8f, 10f), 20, (4 + i) * 2f);
            if (!Setting.Instance.IsHardMode)
            {
                WS.GetComponent<Enemy>().Health = 10;
            }
            else
            {
                WS.GetComponent<Enemy>().Health = 20;
            }


        }
    }
    void AttackThree()
    {
        for (int i = 0; i < 5; i++)
        {
            // Schedules five A3 calls at 0 to 0.8 seconds, 0.2 apart.
            Invoke("A3", 0.2f * i);
        }
    }
    void AttackTwo()
    {

    }
    void AttackOne()
    {
        // Fires seven shots in all: one now and six more at 0.1 to 0.6 seconds.
        Shoot();
        float time = 0.1f;
        Invoke("Shoot", time);
        time += 0.1f;
        Invoke("Shoot", time);
        time += 0.1f;
        Invoke("Shoot", time);
        time += 0.1f;
        Invoke("Shoot", time);
        time += 0.1f;
        Invoke("Shoot", time);
        time += 0.1f;
        Invoke("Shoot", time);


    }

    public void Shoot()
    {
        GameObject target = FindTheSameWayPlants();
        if (target == null)
        {
            return;
        }
        // One index serves both StartPos and the spawn point, so the flight line starts where the
        // bullet appears.
        int randomIndex = Random.Range(0, firePOints.Length);
        GameObject unit = Instantiate(bullets[Random.Range(0, bullets.Length)]);
        unit.GetComponent<WitherBullet>().StartPos = firePOints[randomIndex].position;
        unit.GetComponent<WitherBullet>().TargetPos = target.transform.position;
        unit.transform.position = firePOints[randomIndex].position;


    }

    /// <summary>
    /// Pools every Plants-tagged object with the Player last and returns a random one whose z is
    /// strictly within 6 of the boss's and whose x is 0 to 20 above the boss's, both ends excluded.
    /// For a boss at x 9, z 12, an object at x 15, z 10 qualifies and one at x 30 does not. With no
    /// match, Random.Range(0, 0) gives 0 and the empty first slot makes the method return null.
    /// </summary>
    public GameObject FindTheSameWayPlants()
    {
        int count = 0;
        GameObject[] unitss = GameObject.FindGameObjectsWithTag("Plants");

        GameObject[] unit = new GameObject[unitss.Length + 1];
        for (int i = 0; i < unitss.Length; i++)
        {
            unit[i] = unitss[i];
        }
        unit[unitss.Length] = GameObject.FindGameObjectWithTag("Player");

        GameObject[] targetplants = new GameObject[unit.Length];
        if (unit != null)
        {
            if (IsTheSameWay(unit))
            {
                for (int i = 0; i < unit.Length; i++)
                {
                    if (unit[i].transform.position.z < transform.position.z + 6 && unit[i].transform.position.z > transform.position.z - 6 && unit[i].transform.position.x - transform.position.x < 20 && unit[i].transform.position.x - transform.position.x > 0)
                    {

                        targetplants[count] = unit[i];
                        count++;
                    }

                }
            }
        }


        return targetplants[Random.Range(0, count)];

    }

    /// <summary>
    /// Returns true at the first object inside the same window that FindTheSameWayPlants uses.
    /// </summary>
    public bool IsTheSameWay(GameObject[] plants)
    {
        int count = 0;
        for (int i = 0; i < plants.Length; i++)
        {

            if (plants[i].transform.position.z < transform.position.z + 6 && plants[i].transform.position.z > transform.position.z - 6 && plants[i].transform.position.x - transform.position.x < 20 && plants[i].transform.position.x - transform.position.x > 0)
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

    #endregion
    void AbsorbEnergy()
    {
        particlesys.SetActive(true);
    }

    /// <summary>
    /// Shows the death particles and turns off both the boss, whose Update then stops, and the
    /// environment sound.
    /// </summary>
    public void DieImmediately()
    {
        DiePartical.SetActive(true);
        this.gameObject.SetActive(false);
        EnvironmentSound.SetActive(false);
    }



    void SethimT()
    {
        him.SetActive(true);
    }
}
