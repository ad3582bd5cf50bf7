/*
 * Shows a plant atlas in the same way as AtlasMonster. Start makes one button per plant, numbers
 * and labels it, and hides plants whose AppearLevel is above the current level. changePlant
 * replaces the shown model, rotated 180 degrees, and fills four text fields and eight stat rows
 * from the plant's Atalasdata.
 */
using UnityEngine;
using UnityEngine.UI;
public class AtlasPlant : MonoBehaviour
{

    public PlantsData data;
    public Transform SummonPoint;
    public Transform SlotParent;
    public GameObject[] plant;
    public Text[] texts1;
    public GameObject[] texts2;
    public GameObject slott;
    GameObject targetPlant;
    PlantsData Nowdata;
    public static AtlasPlant instance;
    AudioClip[] sounds;
    void Awake()
    {
        instance = this;
    }
    void GotAudioClip()
    {
        // Loads the single clip that changePlant plays; it must run before the changePlant(0) in
        // Start.
        sounds = new AudioClip[1];
        sounds[0] = (Resources.Load("Sound/plant") as AudioClip);
    }
    void Start()
    {
        // Clears the static CameraMove reference when the atlas starts.
        CameraMove.instance = null;
        GotAudioClip();
        changePlant(0);
        //初始化植物按钮
        for (int i = 0; i < plant.Length; i++)
        {
            Instantiate(slott, SlotParent);
        }

        // Assumes SlotParent has no children beforehand, so that child i lines up with plant[i].
        for (int i = 0; i < SlotParent.childCount; i++)
        {
            SlotParent.GetChild(i).gameObject.GetComponent<AtlasButton>().num = i;
            SlotParent.GetChild(i).gameObject.transform.Find("Text").GetComponent<Text>().text = plant[i].GetComponent<Plants>().Atalasdata.name;

            if (plant[i].GetComponent<Plants>().Atalasdata.AppearLevel > Setting.Instance.LevelNow)
            {
                SlotParent.GetChild(i).gameObject.SetActive(false);
            }

        }
    }

    void Update()
    {

    }

    public void changePlant(int num)
    {
        // Unlike changeMonster, the sound plays on every call, including the first one from Start.
        SoundManager.Instance.audioSource.PlayOneShot(sounds[0]);

        Nowdata = plant[num].GetComponent<Plants>().Atalasdata;
        Destroy(targetPlant);
        // The prefab is moved to SummonPoint before copying, so the copy starts there.
        plant[num].transform.position = SummonPoint.position;

        targetPlant = Instantiate(plant[num]);
        targetPlant.transform.Rotate(0, 180, 0);


        texts1[0].text = Nowdata.name;
        texts1[1].text = Nowdata.type;
        texts1[2].text = Nowdata.function;
        texts1[3].text = Nowdata.Introduction;

        // texts2 needs at least eight rows here; rows whose text comes out empty are hidden below.
        texts2[0].transform.Find("Data").GetComponent<Text>().text = Nowdata.Health;
        texts2[1].transform.Find("Data").GetComponent<Text>().text = Nowdata.Consume;
        texts2[2].transform.Find("Data").GetComponent<Text>().text = Nowdata.CD;
        texts2[3].transform.Find("Data").GetComponent<Text>().text = Nowdata.Attack;
        texts2[4].transform.Find("Data").GetComponent<Text>().text = Nowdata.Range;
        texts2[5].transform.Find("Data").GetComponent<Text>().text = Nowdata.anti;
        texts2[6].transform.Find("Data").GetComponent<Text>().text = Nowdata.Time;
        texts2[7].transform.Find("Data").GetComponent<Text>().text = Nowdata.GrowCD;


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
