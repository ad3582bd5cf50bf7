/*
 * Keeps the Slot components of its children and recomputes two flags every frame: ItemFull, and
 * HasArrow, with targetArrow pointing at the first slot holding item ID 4. AddNewItem places an
 * incoming item by topping up the first unfull stack with the same ID. If there is no such stack,
 * it uses the first empty slot. Any overflow is added again by recursion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
//管理临时的背包m，注意与背包心脏区分

public class SlotManager : MonoBehaviour
{
    public static SlotManager instance;

    public Slot[] slots;
    public bool ItemFull;
    public bool HasArrow;
    public Slot targetArrow;
    void Start()
    {
        instance = this;

        for (int i = 0; i < transform.childCount; i++)
        {
            // The slots array must already have at least as many entries as there are children. It
            // is filled in child order.
            slots[i] = transform.GetChild(i).gameObject.GetComponent<Slot>();
        }
    }

    //判断背包格子是否装满
    void JudgeIsItemFull()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            slots[i] = transform.GetChild(i).gameObject.GetComponent<Slot>();
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            // ItemFull turns false as soon as any slot has amount 0, and is true only when none
            // do. With no children it keeps its last value.
            if (slots[i].iteminfo.ItemAmount == 0)
            {
                ItemFull = false;
                return;
            }
            else
            {
                ItemFull = true;
            }
        } 
    }

    //判断有无物品
    void JudgeIsHasItem()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            // Stops at the first slot with ID 4. If no slot matches, HasArrow ends false and
            // targetArrow keeps its previous slot.
            if (slots[i].iteminfo.ItemID == 4)
            {
                HasArrow = true;
                targetArrow = slots[i];
                return;
            }
            else
            {
                if(slots[i].iteminfo.ItemID != 4)
                {
                    HasArrow = false;
                }
            }
        }
    }
    void Update()
    {
        JudgeIsHasItem();
        

        JudgeIsItemFull();
    }
    
    //添加新物品
    public void AddNewItem(ItemInformation iteminfo)
    {
        for(int i = 0; i < this.transform.childCount;i++)
        {
            if (!(HasTheSameItemInInventory(iteminfo, i)) && slots[i].iteminfo.ItemAmount < slots[i].iteminfo.MaxAmount)
            {
                if(slots[i].iteminfo.ItemID == iteminfo.ItemID || slots[i].iteminfo.ItemID == 0)
                {
                    if (slots[i].iteminfo.ItemAmount < slots[i].iteminfo.MaxAmount && slots[i].iteminfo.ItemID == iteminfo.ItemID)
                    {
                        // Example: slot 60 of max 64, adding 10 gives rest 6. The slot is trimmed
                        // to 64 and the 6 are placed by a recursive call.
                        int rest = slots[i].iteminfo.ItemAmount + iteminfo.ItemAmount - slots[i].iteminfo.MaxAmount;
                        slots[i].iteminfo.ItemAmount += iteminfo.ItemAmount;
                        //装不下的放进下一个格子
                        if (rest > 0)
                        {
                            slots[i].iteminfo.ItemAmount -= rest;
                            ItemInformation restinfo = iteminfo.ShallowClone();
                            restinfo.ItemAmount = rest;
                            AddNewItem(restinfo);
                        }
                        return;
                    }
                    if (slots[i].iteminfo.ItemAmount == 0 && slots[i].iteminfo.ItemID == 0)
                    {
                        // An empty slot takes the incoming item as it is.
                        slots[i].iteminfo = iteminfo;
                        return;
                    }
                }
            }
        }
    }

    //同种物品且格子未满时 为下一个格子
    public bool HasTheSameItemInInventory(ItemInformation info,int slotcount)
    {
        bool found = false;
        int whichslot = -1;
        // Looks through slot indices 0 to 35 for the first stack with the same ID that is not
        // full. It returns true only when that stack is at a different index, so AddNewItem passes
        // over every other slot.
        for(int i = 0; i < 36; i++)
        {
            if(info.ItemID == slots[i].iteminfo.ItemID && slots[i].iteminfo.ItemAmount < slots[i].iteminfo.MaxAmount)
            {
                found = true;
                whichslot = i;
                break;
            }
        }
        if (found)
        {
            if(slotcount != whichslot)
            {
                return true;
            }
        }
        return false;
    }
}
