/*
 * Runs a belt of free plant cards. While the camera's IsStart is set, every 4 seconds it spawns a
 * card for a random plant at a fixed start point, as long as fewer than 10 are listed. Each frame
 * every card slides left at 50 units per second until it reaches its place at x = 23 + 40 × index;
 * for example, index 2 stops at 103 or less.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TransPortCard : MonoBehaviour
{
    public static TransPortCard Instance;
    public GameObject[] plantsObj;
    private Plants[] plants;
    [HideInInspector]
    public GameObject Card;
    [HideInInspector]
    public Transform CardParent;

    public List<RectTransform> cardlists = new List<RectTransform>();

    private float Timer = 0;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        // plants runs parallel to plantsObj, so one random index picks both the prefab and its
        // data.
        plants = new Plants[plantsObj.Length];
        for(int i = 0; i < plantsObj.Length; i++)
        {
            plants[i] = plantsObj[i].GetComponent<Plants>();
        }
    }
    private void Update()
    {
        if (CameraMove.instance.IsStart)
        {
            Timer += Time.deltaTime;
        }

        // Timer resets even when the belt is full, so the next try waits another 4 seconds.
        if(Timer > 4)
        {
            Timer = 0;
            if(cardlists.Count < 10)
            {
                SummonCard();
            }
        }
        for(int i = 0; i < cardlists.Count; i++)
        {
            if(cardlists[i].anchoredPosition.x > 23 + 40 * i)
            {
                cardlists[i].anchoredPosition = cardlists[i].anchoredPosition + new Vector2(-50 * Time.deltaTime, 0);
            }
        }
    }
    void SummonCard()
    {
        GameObject newCard = Instantiate(Card, CardParent);
        Card cardScript = newCard.GetComponent<Card>();

        int random = Random.Range(0, plantsObj.Length);

        //SummonPlants之后可索引种子
        cardScript.PlantPrefab = plantsObj[random];
        cardScript.sprite = plants[random].Atalasdata.CardSprite;

        //默认CD
        cardScript.Cd = newCard.GetComponent<Card>().CdTimer;

        // Belt cards cost no sun and can be selected at once.
        cardScript.SunConsume = 0;
        cardScript.CanSelect = true;

        //定位
        newCard.GetComponent<RectTransform>().anchoredPosition = new Vector3(431.7f, -24.8f);

        cardlists.Add(newCard.GetComponent<RectTransform>());
    }
}
