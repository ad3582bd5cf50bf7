/*
 * Sets up the card-selection bar and forces the card limit to 7. It creates the potion display for
 * the player and counts the cards in CardGroup each frame so CardReady can check the limit. The
 * start button is hidden once CameraMove reports that the level has started.
 */
using UnityEngine;

public class CardManager : MonoBehaviour
{
    public int MaxCardAmount;
    [HideInInspector] public int NowCardAmount;
    public Transform cardcount;
    [HideInInspector] public int CardCount;

    public static CardManager instance;

    public Transform CardGroup;
    public CardReady[] Cards;

    public Transform CardSlot;

    public GameObject _Card;
    private GameObject StartButton;
    public bool IsChuanShuDai;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        MaxCardAmount = 7;
        GameObject potionShow =
            Instantiate(Resources.Load("Potion/PotionShow") as GameObject, transform);
        Player_Steve.Instance.PotionTransform = potionShow.transform;
        StartButton = transform.Find("StartButton").gameObject;
    }

    void Update()
    {
        NowCardAmount = CardGroup.childCount;
        if (CameraMove.instance.IsStart)
        {
            StartButton.SetActive(false);
        }
    }

    public void DesTRoy()
    {
        Destroy(gameObject);
    }
}
