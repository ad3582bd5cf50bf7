/*
 * Drives one inventory cell: it shows the item's sprite, its stack count and a durability bar, and
 * turns clicks made while the pointer is over it into requests to a shared exchange object. The
 * hover events set MouseEnter and the highlight, and send the item to a shared info panel. Each
 * Update clears an empty cell, refreshes the count, takes one from a broken item, handles clicks
 * through ODragItem and then copies the item's sprite onto the Image. Every click path fills
 * ItemExChangeCenter's target, iteminfoTo and iteminfoFrom before it calls InfoTrans.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
//存着物品信息的背包格子脚本  
//和Slot inhand：左上方拿着鼠标的格子

public class Slot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text AmountText;
    public Image image;
    public bool MouseEnter;
    public Sprite Transsprite;
    public bool A;
    /// <summary>
    /// Index 0 is the bar's background child and index 1 is the fill image nested inside it. Start
    /// rebuilds this array, so any values set in the Inspector are replaced.
    /// </summary>
    public GameObject[] DurableBar;
    public BagHighLight targetHighLight;

    /// <summary>
    /// Cached Image of DurableBar[1]; its fillAmount and color show the item's wear.
    /// </summary>
    private Image Bar;

    //格子的信息：几个数据，物品的ID,数量
    public ItemInformation iteminfo;
    
    //声明进入和退出事件
    public void OnPointerEnter(PointerEventData eventData)
    {
        MouseEnter = true;
        targetHighLight.isHighLight = true;
        ItemInfo.Instance.ChangeText(iteminfo);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        MouseEnter = false;
        targetHighLight.isHighLight = false;
        ItemInfo.Instance.OnSlotOut();
    }
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();

        DurableBar = new GameObject[2];
        DurableBar[0] = transform.Find("底子").gameObject;
        DurableBar[1] = transform.Find("底子").gameObject.transform.Find("耐久条").gameObject;

        // A horizontal Filled image lets fillAmount, from 0 to 1, set how much of the bar is
        // drawn.
        DurableBar[1].GetComponent<Image>().type = Image.Type.Filled;
        DurableBar[1].GetComponent<Image>().fillMethod = Image.FillMethod.Horizontal;

        // The bar images ignore raycasts, so pointer enter and exit events reach this slot and not
        // the bar on top of it.
        DurableBar[0].GetComponent<Image>().raycastTarget = false;
        DurableBar[1].GetComponent<Image>().raycastTarget = false;

        Bar = DurableBar[1].GetComponent<Image>();
    }

    //耐久度更新
    void DurableBarUI()
    {
        // The ratio is only updated while durability is non-zero. For example, ItemDurable 30 and
        // ItemMaxDurable 60 give a fillAmount of 0.5.
        if(iteminfo.ItemDurable != 0)
        {
            Bar.fillAmount = (float)iteminfo.ItemDurable / (float)iteminfo.ItemMaxDurable;
        }

        //clear
        if (iteminfo.ItemDurable >= iteminfo.ItemMaxDurable || iteminfo.ItemDurable <= 0)
        {
            // The bar is hidden when durability is full, zero or negative, so it shows only for
            // partly worn items.
            DurableBar[0].SetActive(false);
            DurableBar[1].SetActive(false);
        }
        else
        {
            DurableBar[0].SetActive(true);
            DurableBar[1].SetActive(true);
        }

        //durable color change
        if(Bar.fillAmount < 1 && Bar.fillAmount > 0.5f)
        {
            // Fill above 0.5 shows green, 0.2 to 0.5 shows yellow and below 0.2 shows red. For
            // example, 45/60 = 0.75 is green.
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
    /// <summary>
    /// The bar refresh runs on the fixed-timestep loop, not once per frame.
    /// </summary>
    private void FixedUpdate()
    {
        DurableBarUI();
    }
    // Update is called once per frame
    void Update()
    {
        //中止存在负数
        if (iteminfo.ItemAmount < 1)
        {
            // An amount below 1, negative values included, resets the cell to a blank item with a
            // transparent image.
            CleanItem();
        }
        else
        {
            image.color = new Color(1, 1, 1, 1);
        }

        // The count text is only shown for stacks of two or more.
        if (iteminfo.ItemAmount < 2)
        {
            AmountText.text = null;
        }
        else
        {
            AmountText.text = iteminfo.ItemAmount.ToString();
        }
        
        // Any non-empty item whose durability is at or below zero plays the break sound and loses
        // one from its stack. At amount 1 this leaves 0, and the cell is cleared on the next
        // frame.
        if(iteminfo.ItemDurable <= 0 && iteminfo.ItemID != 0)
        {
            SoundManager.Instance.audioSource.PlayOneShot(Resources.Load("Sound/break") as AudioClip);
            iteminfo.ItemAmount--;
        }

        //执行函数
        ODragItem();
        // This runs after the click handling, so the sprite matches whatever iteminfo holds at the
        // end of this frame.
        ShowTexture();

    }
    /// <summary>
    /// Hides the image, puts back the placeholder sprite and replaces the item with a fresh default
    /// one. The shift-click trade also uses it.
    /// </summary>
    public void CleanItem()
    {
        image.color = new Color(1, 1, 1, 0);
        image.sprite = Transsprite;
        iteminfo = new ItemInformation();
    }
    //拖动物品
    public void ODragItem()
    {
        // Every click action needs the pointer over this slot. Holding LeftShift skips the normal
        // left and right clicks and allows only the quick trade.
        if (MouseEnter)
        {
            if (!Input.GetKey(KeyCode.LeftShift))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // If the IDs differ (an empty hand or an empty slot counts), the slot's copy
                    // goes into iteminfoTo and the held item's copy into iteminfoFrom.
                    if(iteminfo.ItemID != ItemDrag.Instance.iteminfo.ItemID)
                    {
                        ItemExChangeCenter.Instance.target = gameObject;
                        ItemExChangeCenter.Instance.iteminfoTo = iteminfo.ShallowClone();
                        ItemExChangeCenter.Instance.iteminfoFrom = ItemDrag.Instance.iteminfo.ShallowClone();
                        ItemExChangeCenter.Instance.InfoTrans();
                    }
                } 
                //左键物品叠加
                if (Input.GetMouseButtonDown(0) && iteminfo.ItemID == ItemDrag.Instance.iteminfo.ItemID)
                {
                    //叠加后少量物品回退
                    if (iteminfo.ItemAmount + ItemDrag.Instance.iteminfo.ItemAmount > iteminfo.MaxAmount)
                    {
                        //数值传递
                        ItemExChangeCenter.Instance.target = gameObject;
                        ItemInformation iteminfoto = iteminfo.ShallowClone();
                        // Example with MaxAmount 64: slot 50 and hand 20 give iteminfoTo 20 - (64
                        // - 50) = 6, while iteminfoFrom is set to a full 64. Each side keeps its
                        // own durability.
                        iteminfoto.ItemAmount = ItemDrag.Instance.iteminfo.ItemAmount - (iteminfo.MaxAmount - iteminfo.ItemAmount);
                        iteminfoto.ItemDurable = iteminfo.ItemDurable;
                        ItemExChangeCenter.Instance.iteminfoTo = iteminfoto;

                        // Cloned from iteminfoto so it keeps the same item data; then the amount
                        // and durability are overwritten.
                        ItemInformation iteminfofrom = iteminfoto.ShallowClone();
                        iteminfofrom.ItemAmount = iteminfo.MaxAmount;
                        iteminfofrom.ItemDurable = ItemDrag.Instance.iteminfo.ItemDurable;
                        ItemExChangeCenter.Instance.iteminfoFrom = iteminfofrom.ShallowClone();
                        ItemExChangeCenter.Instance.InfoTrans();
                    }
                    else
                    {
                        // If the stack fits, iteminfoTo is a blank item with the placeholder
                        // sprite and iteminfoFrom carries the combined amount. For example, 10 in
                        // the slot plus 20 in hand gives 30.
                        ItemExChangeCenter.Instance.target = gameObject;
                        ItemExChangeCenter.Instance.iteminfoTo = new ItemInformation();
                        ItemExChangeCenter.Instance.iteminfoTo.sprite = Transsprite;
                        ItemExChangeCenter.Instance.iteminfoFrom = ItemDrag.Instance.iteminfo.ShallowClone();
                       
                        ItemExChangeCenter.Instance.iteminfoFrom.ItemAmount = iteminfo.ItemAmount + ItemDrag.Instance.iteminfo.ItemAmount;
                        
                        ItemExChangeCenter.Instance.InfoTrans();
                    }
                }
                //右键 物品半减   
                if (Input.GetMouseButtonDown(1) && iteminfo.ItemID != 0 && iteminfo.ItemAmount != 1 && ItemDrag.Instance.iteminfo.ItemID == 0)
                {
                    //数值传递
                    ItemExChangeCenter.Instance.target = gameObject;
                    ItemExChangeCenter.Instance.iteminfoTo = iteminfo.ShallowClone();
                    // Integer division splits the stack. Amount 7 gives iteminfoTo 3 and
                    // iteminfoFrom 7 - 3 = 4. This only happens when the hand is empty and the
                    // slot holds more than one.
                    ItemExChangeCenter.Instance.iteminfoTo.ItemAmount = iteminfo.ItemAmount / 2;
                    ItemExChangeCenter.Instance.iteminfoFrom = iteminfo.ShallowClone();
                    
                    ItemExChangeCenter.Instance.iteminfoFrom.ItemAmount = iteminfo.ItemAmount - iteminfo.ItemAmount / 2;
                    ItemExChangeCenter.Instance.InfoTrans();
                }
                //右健减一
                if (Input.GetMouseButtonDown(1) && iteminfo.ItemID != 0 && iteminfo.ItemAmount == 1 && ItemDrag.Instance.iteminfo.ItemID == 0)
                {
                    ItemExChangeCenter.Instance.target = gameObject;
                    ItemExChangeCenter.Instance.iteminfoTo = iteminfo.ShallowClone();
                    // A single item: iteminfoTo copies it with amount 1 and iteminfoFrom is blank.
                    ItemExChangeCenter.Instance.iteminfoTo.ItemAmount = 1;
                    ItemExChangeCenter.Instance.iteminfoFrom = new ItemInformation();
                    ItemExChangeCenter.Instance.InfoTrans();
                }
            }

            //快捷交易  右侧有交易界面时
            if (Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftShift) && Intro.instance.IsExchange)
            {
                // Shift+left click while Intro.instance.IsExchange is set passes the whole item to
                // ExchangerEnter and empties this slot.
                ExchangerEnter.Instance.AddValueForFast(iteminfo);
                CleanItem();
            }
        }   
    }

    //贴图更新
    public void ShowTexture()
    {
        // The sprite comes from iteminfo, so a blank item shows whatever sprite that item holds.
        image.sprite = iteminfo.sprite;
    }
}
