/*
 * Converts an item into value added to Intro: amount × per-item value × remaining durability
 * fraction. AddValue consumes the item held by ItemDrag and clears its slot. AddValueForFast
 * scores a given item without clearing anything.
 */
using UnityEngine;

public class ExchangerEnter : MonoBehaviour
{
    public static ExchangerEnter Instance;

    void Start()
    {
        Instance = this;
    }



    public void AddValue()
    {
        if(ItemDrag.Instance.iteminfo.ItemID != 0)
        {
            // For example, 3 items of value 10 at durability 40/80 give 3×10×0.5 = 15. Fractional
            // results are truncated toward zero.
            Intro.instance.AddValue((int)(ItemDrag.Instance.iteminfo.ItemAmount * ItemDrag.Instance.iteminfo.ItemValue * ((float)ItemDrag.Instance.iteminfo.ItemDurable / (float)ItemDrag.Instance.iteminfo.ItemMaxDurable)));
            // Replacing the drag slot with a fresh ItemInformation means the item can't be scored
            // twice.
            ItemDrag.Instance.iteminfo = new ItemInformation();
        }
     
    }

    public void AddValueForFast(ItemInformation info)
    {
        if(info.ItemID != 0)
        {
            Intro.instance.AddValue((int)(info.ItemValue * info.ItemAmount * ((float)info.ItemDurable / (float)info.ItemMaxDurable)));
        }
     
    }

}
