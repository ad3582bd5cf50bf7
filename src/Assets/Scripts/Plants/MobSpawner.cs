/*
 * Shows a small, spinning, inert copy of the enemy prefab on the spawner. It spawns real copies of
 * that prefab when the level's wave count reaches BigWave, and again at BigWaveLast, each only
 * once.
 */
using UnityEngine;

public class MobSpawner : MonoBehaviour
{
    [Header("不要放入恶魂，巨人，小黑等身高较高的生物！！！")]
    public GameObject enemy;

    public int SummonStrength; //刷怪强度


    GameObject ShowMonster;

    [HideInInspector]
    public GameObject BurstParticalOBJ;

    [HideInInspector]
    public bool[] a;


    void Start()
    {
        BurstParticalOBJ.SetActive(false);
        // The display copy loses its collider, tag, layer, rigidbody, animator and enemy scripts,
        // so only the model remains.
        ShowMonster = Instantiate(enemy);
        ShowMonster.transform.position = transform.position + new Vector3(0, 0.1f, 0);
        //关闭一些东西
        ShowMonster.GetComponent<Collider>().enabled = false;
        ShowMonster.gameObject.tag = "Untagged";
        ShowMonster.gameObject.layer = 0;
        Destroy(ShowMonster.GetComponent<Rigidbody>());
        Destroy(ShowMonster.GetComponent<Animator>());
        Destroy(ShowMonster.GetComponent<Enemy>());
        if (ShowMonster.GetComponent<Enemy_Blaze>() != null)
        {
            Destroy(ShowMonster.GetComponent<Enemy_Blaze>());
        }

        if (ShowMonster.GetComponent<Enemy_Creeper>() != null)
        {
            Destroy(ShowMonster.GetComponent<Enemy_Creeper>());
        }

        if (ShowMonster.GetComponent<Enemy_BloodZombie>() != null)
        {
            Destroy(ShowMonster.GetComponent<Enemy_BloodZombie>());
        }

        if (ShowMonster.GetComponent<Enemy_Wither>() != null)
        {
            Destroy(ShowMonster.GetComponent<Enemy_Wither>());
        }
        ShowMonster.transform.localScale *= 0.5f;


        ShowMonster.transform.Rotate(15, 0, 0);

    }
    void MonsterCircleMove()
    {
        // 12 * 60 = 720 degrees a second about the world Y axis, which is two turns per second.
        ShowMonster.transform.Rotate(0, 12 * 60 * Time.deltaTime, 0, Space.World);
    }
    void Update()
    {
        MonsterCircleMove();
        // a needs at least two entries; each flag makes its wave trigger only once, and Summon
        // runs 3 seconds later.
        if (LevelManager.instance.WaveCount == LevelManager.instance.BigWave && !a[0])
        {
            a[0] = true;
            SummonStrength = 1;
            Invoke("Summon", 3);
        }

        if (LevelManager.instance.WaveCount == LevelManager.instance.BigWaveLast && !a[1])
        {
            a[1] = true;
            SummonStrength = 2;
            Invoke("Summon", 3);
        }

    }

    public void Summon()
    {
        BurstParticalOBJ.SetActive(true);
        Invoke("BurstParticalUnable", 1);//1秒后关闭
        for (int i = 0; i < SummonStrength; i++)
        {
            // SummonStrength is read when Summon runs. The x offset is from -2 to 2; the z offset
            // is -2, 0 or 2, since the int Random.Range(-1, 2) gives -1, 0 or 1; y is raised by 1.
            // Each mob adds one to MonsterSummonCount.
            Instantiate(enemy).transform.position = transform.position + new Vector3(Random.Range(-1f, 1f) * 2, 1, Random.Range(-1, 2) * 2);
            LevelManager.instance.MonsterSummonCount++;
        }
    }

    void BurstParticalUnable()
    {
        BurstParticalOBJ.SetActive(false);

    }
}
