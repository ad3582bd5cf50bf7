/*
 * Runs the giant zombie boss. Update counts time while CameraMove.instance.IsStart holds, playing
 * a random low roar every 10 to 15 s. It also sets the IsFakeDeath animator flag as health crosses
 * thresholds: two in normal mode and four in hard mode, which also starts health at 3000. The
 * public methods play sounds, shake the camera, spawn attack objects and raise State, which
 * strengthens roars and normal attacks.
 */
using UnityEngine;


public class Boss_GiantZombie : MonoBehaviour
{
    Animator animator;
   
    public GameObject Dash;
    public GameObject AtkNormol;
    public GameObject DirtPar;
    public GameObject Partical_Grass;
    public Enemy_GiantZombie egiant;
    public Enemy enemy;
    private bool IsFirstDeath;
    private bool IsSecondDeath;
    private bool Is3rd;
    private bool Is4th;
    private bool Is5th;
    public AudioClip[] audioclip;
    private float timer;
    public bool HardMode;
    public GameObject[] eyes;
    private int State;
    public GameObject FireBall;
    public Transform startpos;
    public GameObject HitGround;
    void Start()
    {
        if (Setting.Instance.IsHardMode)
        {
            enemy.Health = 3000;
        }
        animator = GetComponent<Animator>();
        HardMode = Setting.Instance.IsHardMode;
    }
    int eyeIndex;
    /// <summary>
    /// Each call lights the next of the first two eyes and raises State. Calls past the second
    /// still raise State but light nothing.
    /// </summary>
    public void EyeWhite()
    {
        if (eyeIndex< 2)
        {
            eyes[eyeIndex].SetActive(true);
        }
        eyeIndex++;

        State++;
    }
    // Update is called once per frame
    void Update()
    {
        if (CameraMove.instance.IsStart)
            timer += Time.deltaTime;

        // The threshold is redrawn every frame, so a roar fires somewhere between 10 s and 15 s of
        // counted time.
        if (timer > Random.Range(10f, 15f))
        {
            timer = 0;
            // Integer Random.Range excludes its upper bound, so clips 1 to 3 are used.
            SoundManager.Instance.audioSource_lower.PlayOneShot(audioclip[Random.Range(1, 4)]);

        }

        if (!HardMode)
        {
            // Each flag lets its threshold trigger the fake death only once. One hit that crosses
            // two thresholds sets both flags in the same frame.
            if (enemy.Health < 1200 && !IsFirstDeath)
            {
                IsFirstDeath = true;
                animator.SetBool("IsFakeDeath", true);
            }
            if (enemy.Health < 600 && !IsSecondDeath)
            {
                IsSecondDeath = true;
                animator.SetBool("IsFakeDeath", true);
            }
        }

        else
        {
            if (enemy.Health < 2400 && !IsFirstDeath)
            {
                IsFirstDeath = true;
                animator.SetBool("IsFakeDeath", true);
                eyes[0].SetActive(true);

            }
            if (enemy.Health < 1800 && !IsSecondDeath)
            {
                IsSecondDeath = true;
                animator.SetBool("IsFakeDeath", true);
                eyes[1].SetActive(true);
            }

            if (enemy.Health < 1200 && !Is3rd)
            {
                Is3rd = true;
                animator.SetBool("IsFakeDeath", true);


            }
            if (enemy.Health < 600 && !Is4th)
            {
                Is4th = true;
                animator.SetBool("IsFakeDeath", true);
            }
        }
    }
    public void PlaySound_Roar()
    {
        SoundManager.Instance.audioSource.PlayOneShot(audioclip[Random.Range(5, 7)]);
        if (State>0)
        {
            // Spawns State + 1 fireballs at startpos, so after two EyeWhite calls each roar spawns
            // three.
            for (int i = 0; i < 1+State; i++)
            {
               
                FireBall.transform.position = startpos.position;
                Instantiate(FireBall.transform);
            }
        }
    }
    public void PlaySound_thump()
    {
        SoundManager.Instance.audioSource.PlayOneShot(audioclip[0]);
    }
    public void SetAnimF_Fdeath()
    {
        animator.SetBool("IsFakeDeath", false);
    }
    public void PlaySound_Death()
    {
        SoundManager.Instance.audioSource.PlayOneShot(audioclip[4]);
    }
    public void SetAnimDefault()
    {
        animator.SetInteger("IsAttack", 0);
    }
    public void CameraShake()
    {
        CameraMove.instance.IsCameraShake = true;
    }
    public void SetDirtActive()
    {
        DirtPar.SetActive(true);
        Invoke("SetDirtF", 2);
    }
    void SetDirtF()
    {
        DirtPar.SetActive(false);
    }
    public void DashAttack()
    {
        Dash.transform.position = transform.position;
        Instantiate(Dash);
    }
    public void Attack_Normal()
    {
        Partical_Grass.transform.position = AtkNormol.transform.position;
        Instantiate(Partical_Grass);
        AtkNormol.SetActive(true);
        // Once State is above 1, a normal attack also spawns HitGround at the boss.
        if(State >1)
        {
            HitGround.transform.position = transform.position;
            Instantiate(HitGround);
        }
    }
    public void ChangeXX()
    {
        // Sets the z of egiant.XX to an even value from 8 to 16, because the integer range 4 to 8
        // is doubled.
        egiant.XX = new Vector3(egiant.XX.x, egiant.XX.y, Random.Range(4, 9)*2);
    }
}
