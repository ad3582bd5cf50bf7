/*
 * Shows a monster atlas. Start builds one button per entry in Monsters and hides those whose
 * AppearWhen is above Setting.Instance.LevelNow. changeMonster, reached from AtlasButton through
 * the static instance, swaps the displayed model and fills the text fields from its data.
 */
using UnityEngine;
using UnityEngine.UI;

public class AtlasMonster : MonoBehaviour
{
    public PlantsData data;
    public Transform SummonPoint;
    public Transform SlotParent;
    public GameObject[] Monsters;
    public Text[] texts1;
    public GameObject[] texts2;
    public GameObject slott;
    GameObject targetMonster;
    MonsterData Nowdata;

    public static AtlasMonster instance;
    AudioClip[] sounds;

    void Awake()
    {
        // Set in Awake so the static instance is ready before any button can call changeMonster.
        instance = this;
    }

    void GotAudioClip()
    {

    }

    void Start()
    {
        GotAudioClip();
        changeMonster(0);

        for (int i = 0; i < Monsters.Length; i++)
        {
            Instantiate(slott, SlotParent);
        }

        // The indexes assume SlotParent starts empty, so that child i matches Monsters[i].
        for (int i = 0; i < SlotParent.childCount; i++)
        {
            SlotParent.GetChild(i).gameObject.GetComponent<AtlasButton>().num = i;
            SlotParent.GetChild(i).gameObject.transform.Find("Text").GetComponent<Text>().text = Monsters[i].GetComponent<Enemy>()._data.name;

            if (Monsters[i].GetComponent<Enemy>() != null)
            {
                if (Monsters[i].GetComponent<Enemy>()._data.AppearWhen > Setting.Instance.LevelNow)
                {
                    SlotParent.GetChild(i).gameObject.SetActive(false);
                }
            }


        }
    }
    int changeCount;

    public void changeMonster(int num)
    {
        Nowdata = Monsters[num].GetComponent<Enemy>()._data;
        Destroy(targetMonster);
        // The prefab itself is moved to SummonPoint first, so the new copy spawns there.
        Monsters[num].transform.position = SummonPoint.position;

        targetMonster = Instantiate(Monsters[num]);
        targetMonster.transform.Rotate(0, 45, 0);

        if (targetMonster.GetComponent<Enemy>() != null)
        {
            // changeCount skips the sound on the first call, the one from Start, so opening the
            // atlas is silent.
            if (changeCount > 0)
            {
                targetMonster.GetComponent<Enemy>().AtlasSound();
            }
        }
        changeCount++;

        texts1[0].text = Nowdata.name;
        texts1[1].text = Nowdata.type;
        texts1[2].text = Nowdata.description;
        texts1[3].text = Nowdata.introduction;

        texts2[0].transform.Find("Data").GetComponent<Text>().text = Nowdata.health;
        texts2[1].transform.Find("Data").GetComponent<Text>().text = Nowdata.ATK;
        texts2[2].transform.Find("Data").GetComponent<Text>().text = Nowdata.ATKattribute;
        texts2[3].transform.Find("Data").GetComponent<Text>().text = Nowdata.MoveSpeedType;
        texts2[4].transform.Find("Data").GetComponent<Text>().text = Nowdata.Anti;


        // A stat row whose value is an empty string is hidden, and it is shown again when a later
        // monster has a value.
        for (int i = 0; i < texts2.Length; i++)
        {
            if (texts2[i].transform.Find("Data").GetComponent<Text>().text == "")
            {
                texts2[i].SetActive(false);
            }
            else
            {
                texts2[i].SetActive(true);
            }

        }


    }
}
