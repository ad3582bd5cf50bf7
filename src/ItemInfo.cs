/*
 * Shows item tooltips through a static Instance set in Awake. ChangeText fills in the name and
 * description, or hides the panel for ItemID 0; the store variant adds a price line, and OnSlotOut
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

//物品信息提示框
public class ItemInfo : MonoBehaviour
{
    public static ItemInfo Instance;

    public Text NameText;
    public Text DescriptionText;
    public GameObject Panel;

    void Awake()
    {
        Instance = this;
    }

    public void ChangeText(ItemInformation info)
    {
        if (info.ItemID != 0)
        {
            Panel.SetActive(true);
            NameText.text = info.ItemName;
            DescriptionText.text = info.ItemDescription;
        }
        else
        {
            Panel.SetActive(false);
        }
    }

    //商店格子：描述后面加上价格
    public void ChangeText_store(ItemInformation info, int value)
    {
        ChangeText(info);
        DescriptionText.text += "\n价格：" + value;
    }

    public void OnSlotOut()
    {
        Panel.SetActive(false);
    }
}
