/*
 * Represents one plant in the selection list before the level starts. A click while it is not
 * selected fills the Card prefab from the plant's Atalasdata and places a copy in CardParent, as
 * long as CardManager's limit has not been reached. A second click removes that copy. The spawned
 * Card can also remove itself and clear IsSelected from its side.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class CardReady : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public int JoyStickNum;
    public GameObject PlantPrefab;
    private Plants PlantData;

    [HideInInspector] public bool IsSelected;
    [HideInInspector] public AudioClip[] CardPick;

    private bool IsEnter;
    [HideInInspector]public Text text;
    [HideInInspector] public Image image;
    [HideInInspector] public GameObject black;
    public GameObject Card;
    [HideInInspector] public Transform CardParent;

    [HideInInspector] private GameObject targetCard;

    void Start()
    {
        PlantData = PlantPrefab.GetComponent<Plants>();
        image.sprite = PlantData.Atalasdata.CardSprite;
        text.text = PlantData.Atalasdata.Consume;
        text.color = Color.white;


        // A plant whose AppearLevel is above the current level hides its entry.
        if (Setting.Instance.LevelNow<PlantData.Atalasdata.AppearLevel)
        {
            gameObject.SetActive(false);
        }
        
    }

    void Update()
    {
        if (IsSelected)
        {
            black.SetActive(true);
        }
        else
        {
            black.SetActive(false);
        }

        if (Input.GetMouseButtonDown(0)&&IsEnter)
        {
            PointerDown();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        IsEnter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsEnter = false;
    }


    public void PointerDown()
    {
        bool cardsFull = false;
        if (!IsSelected)
        {
            if (CardManager.instance.NowCardAmount < CardManager.instance.MaxCardAmount)
            {
                SoundManager.Instance.audioSource.PlayOneShot(CardPick[0]);
                // With AwakeWithNoCd the timer starts at the full CD, so the new card is ready at
                // once; otherwise it starts at 0.
                if (!PlantData.Atalasdata.AwakeWithNoCd)
                {
                    Card.GetComponent<Card>().CdTimer = 0; 
                }
                else
                {
                    Card.GetComponent<Card>().CdTimer = float.Parse(PlantData.Atalasdata.CD);
                }
                Card.GetComponent<Card>().Cd =float.Parse(PlantData.Atalasdata.CD);
                Card.GetComponent<Card>().SunConsume = int.Parse(PlantData.Atalasdata.Consume);
                Card.GetComponent<Card>().PlantPrefab = PlantPrefab;
                Card.GetComponent<Card>().sprite = PlantData.Atalasdata.CardSprite;
                Card.GetComponent<Card>().cardReady = this;
                

                // The fields above are written to the Card prefab before Instantiate, so the copy
                // receives them. CD and Consume are strings, and float.Parse or int.Parse throws
                // on text that is not a number.
                targetCard = Instantiate(Card, CardParent);

                if (PlantData.Atalasdata.AwakeWithNoCd)
                {
                    Card.GetComponent<Card>().CdTimer = float.Parse(PlantData.Atalasdata.CD);   
                }

            }
            else
            {
                cardsFull = true;
            }
        }

        if (IsSelected&&targetCard != null)
        {
            Destroy(targetCard);
            targetCard = null;
            SoundManager.Instance.audioSource.PlayOneShot(CardPick[1]);
        }

        // A full bar leaves IsSelected unchanged. For example, with MaxCardAmount 7 and 7 cards
        // present, the click only sets cardsFull.
        if (!cardsFull)
        {
            IsSelected = !IsSelected;
        }
    }
}
