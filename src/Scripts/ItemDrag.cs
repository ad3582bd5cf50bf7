/*
 * Shows the item held by the cursor. Each frame it copies the carried ItemInformation's sprite to
 * its Image and follows the mouse. It turns fully transparent when the amount is below 1, and
 * prints the count only from 2 up. Each physics step it sizes and colors a durability bar, hiding
 * it at zero or full durability, and lowers the amount by one while durability is zero or less on
 * a nonzero ID. Other scripts reach it through Instance and swap the carried data with
 * AcceptItemInfo or CleanItem.
 */
using UnityEngine;
using UnityEngine.UI;

// 物体拖拽脚本
public class ItemDrag : MonoBehaviour
{
    public static ItemDrag Instance;

    public Text text;
    
    // 本游戏物体是用Image类拖拽实现的
    public Image thisImage;
    
    // 耐久条 0是底条 1是内条
    public GameObject[] DurableBar;
    public BagHighLight targetHighLight;

    private Image Bar;

    public Image image;
    
    // 携带的物品信息
    public ItemInformation iteminfo;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so Instance stays null until this object's Start has run.
        Instance = this;
        thisImage = GetComponent<Image>();
        image = GetComponent<Image>();
        
        DurableBar = new GameObject[2];
        // 底子栏
        DurableBar[0] = transform.Find("底子").gameObject;
        // 内子栏
        DurableBar[1] = transform.Find("底子").gameObject.transform.Find("耐久条").gameObject; 
        
        // Filled with Horizontal makes fillAmount decide how much of the bar's width is drawn.
        DurableBar[1].GetComponent<Image>().type = Image.Type.Filled;
        DurableBar[1].GetComponent<Image>().fillMethod = Image.FillMethod.Horizontal;

        DurableBar[0].GetComponent<Image>().raycastTarget = false;
        DurableBar[1].GetComponent<Image>().raycastTarget = false;
        
        Bar = DurableBar[1].GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        ShowTexture();
        // 跟随鼠标
        transform.position = Input.mousePosition;
        
        
        if (iteminfo.ItemAmount < 1)
        {
            thisImage.color = new Vector4(1, 1, 1, 0);
        }
        else 
        {
            thisImage.color = new Vector4(1, 1, 1, 1);
        }
        
        // 当物体栈数<2的时候 把数量文字清空
        if (iteminfo.ItemAmount < 2)
        {
            text.text = null;
        }
        // 否则 写出当前物体的个数
        else
        {
            text.text = iteminfo.ItemAmount.ToString();
        }
    }

    private void FixedUpdate()
    {
        // Zero durability skips the division, so the bar keeps its last fill.
        if (iteminfo.ItemDurable != 0)
        {
            // For example, durability 30 of max 120 gives 0.25, which the checks below color
            // yellow.
            Bar.fillAmount =   (float) iteminfo.ItemDurable /  (float)iteminfo.ItemMaxDurable;
        }
        
        // 当物体没有耐久度/满耐久时 将血条隐藏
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
        
        
        if (iteminfo.ItemDurable <= 0 && iteminfo.ItemID != 0)
        {
            iteminfo.ItemAmount--;
        }

        // A fill of exactly 1, 0.5 or 0.2 matches no branch and keeps the previous color.
        if (Bar.fillAmount < 1.0f && Bar.fillAmount > 0.5f)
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

    public void AcceptItemInfo(ItemInformation info)
    {
        iteminfo = info;
    }

    public void CleanItem()
    {
        iteminfo = new ItemInformation();
    }

    // 用于在拖拽时显示图片
    public void ShowTexture()
    {
        image.sprite = iteminfo.sprite;
    }
}
