/*
 * Singleton that holds the shared audio sources. Each frame it applies the sound slider to two
 * effect sources, the second at half volume, and the music slider to MusicManager's sources. Each
 * timer field holds a Time.time stamp, and its matching flag is true once a fixed interval has
 * passed since that stamp.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource audioSource;
    public AudioSource audioSource_lower;

    //清除声音
    public float EatSoundTimer;
    public bool EatSoundCan;
    //末屑人尖叫
    public float EnderManRoarTimer;
    public bool EnderRoarCan;
    //末影珍珠
    public float PortalTimer;
    public bool PortalCan;
    //怪物受击
    public float EnemyHurtTimer;
    public bool EnemyHurtCan;
    //怪物待机
    public float EnemyIdleTimer;
    public bool EnemyIdleCan;
    private float IdleRandom;

    public Slider sliderValue;
    public Slider SliderValueForMusic;
    public MusicManager musicManager;
    void Awake()
    {
        // The first instance is kept; later ones do not overwrite it.
        if (Instance == null) Instance = this;
    }
    void Start()
    {
        // The int overload gives a whole number from 4 to 9 seconds.
        IdleRandom = Random.Range(4, 10);
        EatSoundTimer = Time.time;
        // The stamp starts 20 seconds in the past, so with the 50-second interval the first roar
        // is allowed 30 seconds after Start.
        EnderManRoarTimer = Time.time - 20;
        PortalTimer = Time.time;
        EnemyHurtTimer = Time.time;
    }
    void Update()
    {
        if(musicManager == null)
        {
            // Looked up lazily by tag, so an object tagged MusicManager must exist.
            musicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
        }
        //乐音 

        //普通
        audioSource.volume = sliderValue.value;
        //减半
        audioSource_lower.volume = (sliderValue.value) * 0.5f;

        if(musicManager.MainTitle != null)
        {
            musicManager.MainTitle.volume = SliderValueForMusic.value;
        }

        // MusicManager must have at least two sources.
        musicManager.audioSource[0].volume = SliderValueForMusic.value;
        musicManager.audioSource[1].volume = SliderValueForMusic.value;


        // Intervals: eat 0.1 s, roar 50 s, portal 0.3 s, hurt 0.1 s.
        if(EatSoundTimer + 0.1f < Time.time)
        {
            EatSoundCan = true;
        }
        else
        {
            EatSoundCan = false;
        }

        if (EnderManRoarTimer + 50 < Time.time)
        {
            EnderRoarCan = true;
        }
        else
        {
            EnderRoarCan = false;
        }

        if (PortalTimer + 0.3f < Time.time)
        {
            PortalCan = true;
        }
        else
        {
            PortalCan = false;
        }

        if (EnemyHurtTimer + 0.1f < Time.time)
        {
            EnemyHurtCan = true;
        }
        else
        {
            EnemyHurtCan = false;
        }

        // EnemyIdleTimer is not set in Start, so it starts at 0. A new random interval is drawn on
        // every frame this flag is true.
        if(EnemyIdleTimer + IdleRandom < Time.time)
        {
            EnemyIdleCan = true;
            IdleRandom = Random.Range(4, 10);
        }
        else
        {
            EnemyIdleCan = false;
        }
    }
}
