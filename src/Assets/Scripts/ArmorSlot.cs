/*
 * Runs one equipment slot of the inventory screen. A click exchanges armor between the slot and
 * the item held by ItemDrag, and each change is mirrored into Player_Item through PutOnArmor or
 * ClenArmor and a GoldCount entry indexed by the ArmorType order. Each frame the slot redraws a
 * durability bar under its child named Black, and it empties itself once the worn item's
 * durability reaches zero. Awake must run before Start, because the optional starting armor uses
 * the materials loaded there.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ArmorSlot : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    private Image image;

    public Sprite DefaultSprite;
    public Material[] Materials;

    public GameObject[] DurableBar;
    private Image Bar;

    public ItemInformation info;
    public bool StartWithArm;
    
    public ArmorType Type;
    public enum ArmorType
    {
        Helmet,
        Armor,
        Legging,
        Shoe,
    }

    private void Awake()
    {
        // Only the first two of the twelve entries are loaded, and both are passed to every
        // PutOnArmor call below.
        Materials = new Material[12];
        image = GetComponent<Image>();
        Materials[0] = Resources.Load("Arm/ArmMaterial/Armour_Gold") as Material;
        Materials[1] = Resources.Load("Arm/ArmMaterial/ArmourLeg") as Material;

        DefaultSprite = image.sprite;
        
        // DurableBar must already hold at least two entries from the inspector. This fills them
        // with the Black child and its Bar child, and turns off raycasts on both so they do not
        // take the pointer events meant for the slot.
        DurableBar[0] = transform.Find("Black").gameObject;
        DurableBar[1] = transform.Find("Black").gameObject.transform.Find("Bar").gameObject;
        DurableBar[1].GetComponent<Image>().type = Image.Type.Filled;
        DurableBar[1].GetComponent<Image>().fillMethod = Image.FillMethod.Horizontal;
        DurableBar[0].GetComponent<Image>().raycastTarget = false;
        DurableBar[1].GetComponent<Image>().raycastTarget = false;
        Bar = DurableBar[1].GetComponent<Image>();
    }

    private void Start()
    {
        if (StartWithArm)
        {
            // The ArmorType order doubles as the player's armor index 0 to 3. The second argument
            // is the value handed to Player_Item for that piece: 2, 5, 3 and 1.
            switch (Type)
            {
                case ArmorType.Helmet:
                    Player_Item.Instance.GoldCount[0] = 1;
                    PutOnArmorOnStart(0, 2, Materials[0], Materials[1],Resources.Load<GameObject>("Item/golden_helmet Variant").GetComponent<Stuff>().Iteminfo.ShallowClone());
                    break;
                case ArmorType.Armor:
                    Player_Item.Instance.GoldCount[1] = 1;
                    PutOnArmorOnStart(1, 5, Materials[0], Materials[1],Resources.Load<GameObject>("Item/golden_armor Variant").GetComponent<Stuff>().Iteminfo.ShallowClone());
                    break;
                case ArmorType.Legging:
                    Player_Item.Instance.GoldCount[2] = 1;
                    PutOnArmorOnStart(2, 3, Materials[0], Materials[1],Resources.Load<GameObject>("Item/golden_legging Variant").GetComponent<Stuff>().Iteminfo.ShallowClone());
                    break;
                case ArmorType.Shoe:
                    Player_Item.Instance.GoldCount[3] = 1;
                    PutOnArmorOnStart(3, 1, Materials[0], Materials[1],Resources.Load<GameObject>("Item/golden_shoes Variant").GetComponent<Stuff>().Iteminfo.ShallowClone());
                    break;
            }
        }
    }
    private void Update()
    {
        DURABLE();
        // A durability of zero or below clears the slot and resets its sprite. It also removes the
        // piece from Player_Item and GoldCount.
        if (info.ItemDurable <= 0)
        {
            info = new ItemInformation();
            image.sprite = DefaultSprite;
            Player_Item.Instance.ClenArmor((int)Type);
            Player_Item.Instance.GoldCount[(int)Type] = 0;
        }
    }

    /// <summary>
    /// Example: 30 of 60 durability gives a fill of 0.5. The bar is hidden at full durability and
    /// at zero. Its colour is green above 0.5, yellow between 0.2 and 0.5 and red below 0.2, and a
    /// fill of exactly 0.5 or 0.2 keeps the previous colour.
    /// </summary>
    private void DURABLE()
    {
        if (info.ItemDurable != 0)
        {
            Bar.fillAmount = (float)info.ItemDurable / (float)info.ItemMaxDurable;
        }

        if (info.ItemDurable >= info.ItemMaxDurable || info.ItemDurable <= 0)
        {
            DurableBar[0].SetActive(false);
            DurableBar[1].SetActive(false);
        }
        else
        {
            DurableBar[0].SetActive(true);
            DurableBar[1].SetActive(true);
        }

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
    
    public void OnButtonDown()
    {
        // ID 0 means the hand is empty and asks to take the armor off. Each slot type puts on only
        // its own ID (19, 20, 21 or 22), and any other held item is ignored.
        int iD = ItemDrag.Instance.iteminfo.ItemID;
        if (Type == ArmorType.Helmet)
        {
            switch (iD)
            {
                case 0:
                    Remove(0);
                    Player_Item.Instance.GoldCount[0] = 0;
                    break;
                case 19:
                    Player_Item.Instance.GoldCount[0] = 1;
                    PutOnArmor(0,2,Materials[0],Materials[1]);
                    break;
            }
        }
        if(Type == ArmorType.Armor)
            switch (iD)
            {
                case 0:
                    Player_Item.Instance.GoldCount[1] = 0;
                    Remove(1);
                    break;
                case 20:
                    Player_Item.Instance.GoldCount[1] = 1;
                    PutOnArmor(1,5,Materials[0],Materials[1]);
                    break;
            }
        if(Type == ArmorType.Legging)
            switch (iD)
            {
                case 0:
                    Remove(2);
                    Player_Item.Instance.GoldCount[2] = 0;
                    break;
                case 21:
                    Player_Item.Instance.GoldCount[2] = 1;
                    PutOnArmor(2,3,Materials[0],Materials[1]);
                    break;
            }
        if(Type == ArmorType.Shoe)
            switch (iD)
            {
                case 0:
                    Remove(3);
                    Player_Item.Instance.GoldCount[3] = 0;
                    break;
                case 22:
                    Player_Item.Instance.GoldCount[3] = 1;
                    PutOnArmor(3,1,Materials[0],Materials[1]);
                    break;
            }
    }




    /// <summary>
    /// The slot takes a copy of the held item and the hand is cleared. Only after that is the old
    /// piece put back in the hand, if its ItemID is not 0, because clearing afterwards would lose
    /// it.
    /// </summary>
    public void PutOnArmor(int place,int Value,Material mat1,Material mat2)
    {
        Player_Item.Instance.PutOnArmor(place,Value,mat1,mat2);
        ItemInformation worn = info;//换下来的护甲回到手上
        info = ItemDrag.Instance.iteminfo.ShallowClone();
        image.sprite = info.sprite;
        ItemDrag.Instance.CleanItem();
        if (worn.ItemID != 0)
        {
            ItemDrag.Instance.iteminfo = worn;
        }
    }
    
    /// <summary>
    /// Equips armorInfo directly and leaves ItemDrag untouched.
    /// </summary>
    public void PutOnArmorOnStart(int place,int Value,Material mat1,Material mat2,ItemInformation armorInfo)
    {
        Player_Item.Instance.PutOnArmor(place,Value,mat1,mat2);
        info = armorInfo;
        image.sprite = info.sprite;
    }



    public void Remove(int place)
    {
        // The piece comes off only when the slot holds something and the hand is empty; otherwise
        // nothing changes.
        if (info.ItemID != 0 && ItemDrag.Instance.iteminfo.ItemID == 0)
        {
            Player_Item.Instance.ClenArmor(place);
            ItemDrag.Instance.iteminfo = info.ShallowClone();
            info = new ItemInformation();
            image.sprite = DefaultSprite;
        }
    }




    /// <summary>
    /// Leaving the slot closes the ItemInfo text that OnPointerEnter fills with this slot's item.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        ItemInfo.Instance.OnSlotOut();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ItemInfo.Instance.ChangeText(info);
    }
}
