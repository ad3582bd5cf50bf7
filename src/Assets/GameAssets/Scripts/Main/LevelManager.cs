/*
 * Runs wave progression and the win condition for a level. Start marks build indices 11 to 20 as
 * nether levels and sets a 45 s gap between waves. While CameraMove reports the game started,
 * Update advances WaveCount: after FirstZombieAppearTime for the first wave, then every Between
 * seconds, or whenever kills catch up with spawns. The bar shows wave progress, or damage dealt to
 * the boss in a boss fight. A win comes when WaveCount passes BigWaveLast with every spawned
 * monster killed, or when the boss's health drops below 1; it then raises Setting.LevelNow to the
 * next build index and saves.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelManager : MonoBehaviour
{
    public bool IsNether;
    /// <summary>
    /// Assigned in Start rather than Awake.
    /// </summary>
    public static LevelManager instance;

    /// <summary>
    /// Compared with MonsterKillCount to decide that the current monsters are cleared.
    /// </summary>
    public int MonsterSummonCount;
    public int MonsterKillCount;
    [HideInInspector]
    public GameObject HugeWave;
    [HideInInspector]
    public GameObject LastWave;
    [HideInInspector]
    public AudioClip[] WaveSound;

    public int WaveCount;

    [HideInInspector]
    public GameObject winobj;

    public Image Bar;

    public int BigWave;
    /// <summary>
    /// One-shot guards, so each wave banner and sound fires once.
    /// </summary>
    bool IsBigWave;

    public int BigWaveLast;
    bool IsBigWaveLast;

    public float FirstZombieAppearTime;

    float WaveCountTimer;
    [HideInInspector]
    public bool Win;

    /// <summary>
    /// Seconds between timed waves; it shrinks over time.
    /// </summary>
    float Between;
    public float SpeedUp;

    float Wintimer;
    [HideInInspector]
    public GameObject Chainsawman;

    [HideInInspector]
    public GameObject Guide;
    //Boss
    public bool IsBossFight;

    public Enemy BossEnemy;

    public int BossEnemyMaxHealth;

    [HideInInspector]
    public bool IsSave;
    //Zombie Behavior
    [HideInInspector]
    public bool PlayerHated;

    [HideInInspector]
    public bool IsPigLinHated;

    public bool IsNoWinUI;
    float PigLinHatedTimer;
    private void Awake()
    {
        if (IsBossFight)
        {
            // Full health is recorded in Awake, before any damage, and serves as the denominator
            // of the boss bar.
            BossEnemyMaxHealth = BossEnemy.Health;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Example: index 15 is a nether level, while 10 and 21 are not.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex>10 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex < 21)
        {
            IsNether = true;
        }
        Between = 45;
        instance = this;
        WaveCount = 0;
    }

    public void PigLinHate()
    {
        IsPigLinHated = true;
        PigLinHatedTimer = 20;
    }

    /// <summary>
    /// The timer only counts down while the flag is set; a PigLinHate call resets it to 20, and the
    /// flag clears once under 0.1 s remain.
    /// </summary>
    void PigLinHate_()
    {
        if (IsPigLinHated)
        {
            PigLinHatedTimer -= Time.deltaTime;
        }
        if (PigLinHatedTimer<0.1f)
        {
            IsPigLinHated = false;
        }
    }

    public void PlayerHate()
    {
        PlayerHated = true;
        // Each call schedules its own cancel, so after repeated calls the earliest pending cancel
        // clears the flag.
        Invoke("PlayerHateCancel", 1f);
    }

    void PlayerHateCancel()
    {
        PlayerHated = false;

    }

    // Update is called once per frame
    void Update()
    {
        PigLinHate_();
        if (!IsSave&&Win)
        {
            // PlayerPrefs is saved once, in the first frame of the win.
            IsSave = true;
            PlayerPrefs.Save();
        }
        if (Win)
        {
            Wintimer += Time.deltaTime;
        }
        // Wintimer counts seconds since the win: Guide appears after 5 s and Chainsawman after 70
        // s.
        if (Wintimer>70&&Chainsawman!=null)
        {
            Chainsawman.SetActive(true);
        }
        if (Wintimer > 5 && Guide != null)
        {
            Guide.SetActive(true);
        }
        if (!IsBossFight)
        {
            // Example: WaveCount 3 with BigWaveLast 6 fills half the bar.
            Bar.fillAmount = (float)WaveCount / (float)BigWaveLast;
        }
        if (IsBossFight)
        {
            // Example: a boss at 30 of 120 health fills the bar to 0.75.
            Bar.fillAmount = 1-(float)BossEnemy.Health / (float)BossEnemyMaxHealth;
        }
        if (Between>5&& CameraMove.instance.IsStart)
        {
            // Example: with SpeedUp 0.5, Between drops from 45 to about 5 after 80 s of play, then
            // stops shrinking.
            Between -= SpeedUp * Time.deltaTime;
        }
        if (CameraMove.instance.IsStart)
        {
            WaveCountTimer += Time.deltaTime;
        }
        if (WaveCountTimer > FirstZombieAppearTime && WaveCount == 0)
        {
            WaveCount++;
            WaveCountTimer = 0;
        }
        // Timed waves stop at BigWaveLast; past that, only the kill check below advances
        // WaveCount.
        if (WaveCountTimer > Between && WaveCount != BigWaveLast  )
        {
            WaveCountTimer = 0;
            WaveCount++;
        }

        // This fires every frame while kills are at least equal to spawns, so WaveCount keeps
        // rising until new spawns outnumber kills.
        if (MonsterKillCount >= MonsterSummonCount && CameraMove.instance.IsStart && MonsterSummonCount!=0&&!Win)
        {
            WaveCount++;
            WaveCountTimer = 0;
        }
        if (WaveCount> BigWaveLast && MonsterKillCount >= MonsterSummonCount&&!IsBossFight)
        {
            Win = true;
            winobj.SetActive(true);
            // Example: winning build index 4 raises LevelNow to at least 5; it is never lowered.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1 > Setting.Instance.LevelNow)
            {
                Setting.Instance.LevelNow = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1;
                
            }
            Setting.Instance.Save();
        }
        if (!IsBigWave && WaveCount == BigWave&&!IsBossFight)
        {
            HugeWave.SetActive(true);
            SoundManager.Instance.audioSource.PlayOneShot(WaveSound[0]);
            IsBigWave = true;
        }
        if (!IsBigWaveLast && WaveCount == BigWaveLast &&!IsBossFight)
        {
            LastWave.SetActive(true);
            SoundManager.Instance.audioSource.PlayOneShot(WaveSound[0]);
            IsBigWaveLast = true;
        }

        if (IsBossFight)
        {
            if (BossEnemy.Health < 1)
            {
                Win = true;
                if (!IsNoWinUI)
                {
                    winobj.SetActive(true);
                }
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1 > Setting.Instance.LevelNow)
                {
                    Setting.Instance.LevelNow = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1;

                }
                Setting.Instance.Save();
            }
        }
    }
}
