/*
 * Spawns monsters in two modes set by LevelManager. In a boss fight, until Win, it spawns one
 * random monster each time RandomTimer passes BetweenTimer, which shrinks slowly toward 1.5.
 * Otherwise, for the current wave it spends the budget WaveValueTotal[i] on random monsters,
 * adding each one's MonsterValue. A spawn is undone if AppearWave rules it out or if it overshoots
 * the budget. Monster, MonsterValue and AppearWave are parallel arrays.
 */
using UnityEngine;

public class ZombieCreateCenter : MonoBehaviour
{
    [HideInInspector]
    public int[] NowWaveValue;
    [Header("波战力设置,注意：数组数量要与最后一波的值要对上")]
    public int[] WaveValueTotal;
    [Header("怪物池")]
    public GameObject[] Monster;
    public int[] MonsterValue;
    [Header("开始出现的波数：不要写0，会崩！！！")]
    public int[] AppearWave;

    [HideInInspector]
    public bool[] A;

    private GameObject SummonedMonster;
    private float RandomTimer;

    public float BetweenTimer = 7;

    public bool IsNether;
    void Start()
    {
        NowWaveValue = new int[WaveValueTotal.Length];
        A = new bool[WaveValueTotal.Length];

        //噩梦到来
        if (Setting.Instance.IsHardMode)
        {
            for(int i = 0; i < WaveValueTotal.Length; i++)
            {
                // Hard mode multiplies each budget by 1.5 and truncates; 15 becomes 22.
                WaveValueTotal[i] = (int)(WaveValueTotal[i] * 1.5f);
            }
        }
    }
    void Update()
    {
        if (LevelManager.instance.IsBossFight && !LevelManager.instance.Win)
        {
            if (CameraMove.instance.IsStart)
            {
                RandomTimer += Time.deltaTime;
            }

            if(BetweenTimer > 1.5f)
            {
                // Drops 0.003 per second of frame time, so going from 7 to 1.5 takes about 1833
                // seconds.
                BetweenTimer -= 0.003f * Time.deltaTime;
            }
            if (RandomTimer > BetweenTimer)
            {
                RandomTimer = 0;
                int random = Random.Range(0, Monster.Length);

                if (!IsNether)
                {
                    // The prefab is moved before Instantiate so the clone appears there. The int
                    // range gives z = 8 to 16 in even steps, or 8 to 18 in the Nether branch.
                    Monster[random].transform.position = new Vector3(Random.Range(2f, -6f), 5, Random.Range(4, 9) * 2);
                }
                if (IsNether)
                {
                    Monster[random].transform.position = new Vector3(Random.Range(0f, -8f), 6, Random.Range(4, 10) * 2);
                }
                Instantiate(Monster[random]);
            }
        }

        if (!LevelManager.instance.IsBossFight)
        {
            for (int i = 0; i < A.Length; i++)
            {
                // Only the unfinished wave at index WaveCount - 1 is filled; with WaveCount 0 no
                // index matches.
                if (!A[i] && i == LevelManager.instance.WaveCount - 1)
                {
                    // CanSpend makes sure some allowed monster fits, but the random pick may still
                    // be undone below.
                    while (NowWaveValue[i] < WaveValueTotal[i] && CanSpend(i))
                    {
                        int random = Random.Range(0, Monster.Length);

                        if (!IsNether)
                        {
                            Monster[random].transform.position = new Vector3(Random.Range(2f, -6f), 5, Random.Range(4, 9) * 2);
                        }
                        if (IsNether)
                        {
                            Monster[random].transform.position = new Vector3(Random.Range(2f, -6f), 6, Random.Range(4, 10) * 2);
                        }
                        SummonedMonster = Instantiate(Monster[random]);
                        // The count goes down again for every undone spawn, so it counts only the
                        // spawns that are kept.
                        LevelManager.instance.MonsterSummonCount++;
                        
                        NowWaveValue[i] += MonsterValue[random];
                        // Example: a monster with AppearWave 3 picked in wave 2 is destroyed and
                        // its value refunded. A value of 0 passes this check.
                        if (AppearWave[random] > LevelManager.instance.WaveCount && AppearWave[random] != 0)
                        {
                            NowWaveValue[i] -= MonsterValue[random];
                            Destroy(SummonedMonster);
                            LevelManager.instance.MonsterSummonCount -= 1;
                        }
                        // Example: budget 10, spent 8, pick worth 5 gives 13 > 10, so the spawn is
                        // undone.
                        if (NowWaveValue[i] > WaveValueTotal[i])
                        {
                            NowWaveValue[i] -= MonsterValue[random];
                            Destroy(SummonedMonster);
                            LevelManager.instance.MonsterSummonCount -= 1;
                        }
                    }
                    
                
                    // The wave is marked done only when spending equals the budget exactly.
                    if (NowWaveValue[i] == WaveValueTotal[i])
                    {
                        A[i] = true;
                    }
                }
            }
        }
    }

    //剩下的战力还能出这一波允许的怪吗
    bool CanSpend(int i)
    {
        // Returns true if any monster allowed in this wave costs no more than the remaining
        // budget. For example, remaining 3 with costs {2, 5} returns true.
        for (int j = 0; j < Monster.Length; j++)
        {
            if (MonsterValue[j] <= WaveValueTotal[i] - NowWaveValue[i] && !(AppearWave[j] > LevelManager.instance.WaveCount && AppearWave[j] != 0))
            {
                return true;
            }
        }
        return false;
    }

}
