/*
 * Mirrors the Slot in target as the item held in hand. Each Update shows target's sprite and count
 * and then copies target.iteminfo. FixedUpdate draws the same durability bar as Slot. Because the
 * copy is made at the end of Update, the amount checks use the value copied on the frame before.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
//左上方拿起的物品信息

public class SlotsInhand : MonoBehaviour
{
    public Text AmountText;

    public Image image;

    public Sprite Transsprite;

    /// <summary>
    /// As in Slot: the background child, then its nested fill image. Both are rebuilt in Start.
    /// </summary>
    public GameObject[] DurableBar;
    private Image Bar;
    //接受通过鼠标方式放入左上方背包的物品
    public Slot target;

    //物品信息
    public ItemInformation iteminfo;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();

        DurableBar = new GameObject[2];
        DurableBar[0] = transform.Find("底子").gameObject;
        DurableBar[1] = transform.Find("底子").gameObject.transform.Find("耐久条").gameObject;


        DurableBar[1].GetComponent<Image>().type = Image.Type.Filled;
        DurableBar[1].GetComponent<Image>().fillMethod = Image.FillMethod.Horizontal;

        DurableBar[0].GetComponent<Image>().raycastTarget = false;
        DurableBar[1].GetComponent<Image>().raycastTarget = false;

        Bar = DurableBar[1].GetComponent<Image>();
    }
    
    // Update is called once per frame
    void Update()
    {
        // An amount below 1 hides the image and resets to a blank item. The next copy from target
        // then replaces that blank item.
        if(iteminfo.ItemAmount < 1)
        {
            image.color = new Color(1, 1, 1, 0);
            image.sprite = Transsprite;
            iteminfo = new ItemInformation();
        }
        else
        {
            image.color = new Color(1, 1, 1, 1);
            // The sprite is taken from the target slot's Image, not from iteminfo.
            image.sprite = target.image.sprite;
        }

        if (iteminfo.ItemAmount < 2)
        {
            AmountText.text = null;
        }
        else
        {
            AmountText.text = iteminfo.ItemAmount.ToString();
        }
        //！！！把目标格子的值传入
        iteminfo = target.iteminfo;
    }

    private void FixedUpdate()
    {
        // Same rule as Slot. For example, durability 20 of 80 gives a fill of 0.25, which shows
        // yellow.
        if (iteminfo.ItemDurable != 0)
        {
            Bar.fillAmount = (float)iteminfo.ItemDurable / (float)iteminfo.ItemMaxDurable;
        }

        //clear
        if (iteminfo.ItemDurable >= iteminfo.ItemMaxDurable || iteminfo.ItemDurable <= 0)
        {
            DurableBar[0].SetActive(false);
            DurableBar[1].SetActive(false);
        }
        else
        {
            DurableBar[0].SetActive(true);
            DurableBar[1].SetActive(true);
        }

        //durable color change
        if (Bar.fillAmount < 1 && Bar.fillAmount > 0.5f)
        {
            Bar.color = Color.green;
        }
        if (Bar.fillAmount < 0.5f && Bar.fillAmount > 0.2f)
        {
            Bar.color = Color.yellow;
        }
        if (Bar.fillAmount < 0.2f)
        {
            Bar.color = Color.red;
        }
    }
}
