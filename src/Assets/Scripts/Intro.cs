/*
 * Runs the inventory panel and the point counter that the exchanger spends. Start links the 36
 * Slot children of Inventory to the 36 BagHighLight children of Highlight by index. It opens the
 * exchanger in any scene other than build index 1, and a moment later clears OpenBag through
 * SetFlase.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Intro : MonoBehaviour
{
    public BagHighLight[] highLights;
    public Slot[] slots;
    public static Intro instance;
    public Image InventoryImage;
    public Sprite InventorySprite;
    public Sprite ExChangerSprite;
    public bool IsExchange;
    public GameObject Exchanger;
    public int Value;
    public int MaxValue;
    public Image Bar;
    public Text ValueText;
    void Start()
    {
        if (SceneManager.GetActiveScene().buildIndex != 1)
        {
            IsExchange = true;
            Exchanger.SetActive(true);
        }
        instance = this;
        gameObject.SetActive(true);
        // Both arrays need at least 36 entries and both parents at least 36 children, or these
        // loops throw.
        for (int i = 0; i < 36; i++)
        {
            slots[i] = transform.Find("Inventory").transform.GetChild(i).gameObject.GetComponent<Slot>();
        }

        for (int i = 0; i < 36; i++)
        {
            highLights[i] = transform.Find("Highlight").transform.GetChild(i).gameObject.GetComponent<BagHighLight>();
        }

        for (int i = 0; i < 36; i++)
        {
            slots[i].targetHighLight = highLights[i];
        }
        Invoke("SetFlase",0.01f);
    }

    void Update()
    {
        ValueText.text = Value.ToString();
        if (IsExchange)
        {
            InventoryImage.sprite = ExChangerSprite;
        }
        else
        {
            InventoryImage.sprite = InventorySprite;
        }
        // Example: Value 30 with MaxValue 120 fills the bar to 0.25.
        Bar.fillAmount = (float)Value / (float)MaxValue;
    }

    public void SetFlase()
    {
        OpenBagButton.Instance.OpenBag = false;
    }

    public void ExchangerButton()
    {
        IsExchange = !IsExchange;
        Exchanger.SetActive(!Exchanger.activeSelf);
    }

    /// <summary>
    /// ExchangerSlots.ButtonDown checks the balance before calling this.
    /// </summary>
    public void LoseValue(int amount)
    {
        Value = Value - amount;
    }

    public void AddValue(int amount)
    {
        Value = Value + amount;
    }
}
