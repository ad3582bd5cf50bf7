/*
 * Each frame, clamps the hotbar choice to 0 through 8, makes Player_Item hold the chosen slot's
 * item and moves the frame onto that slot.
 */
using UnityEngine;

//快捷栏的选择框
public class SelectSquare : MonoBehaviour
{
    public static SelectSquare Instance;

    public int SelectCount;//选中的快捷栏格子 0~8

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        SelectCount = Mathf.Clamp(SelectCount, 0, 8);

        if (Player_Item.Instance != null)
        {
            //玩家手持选中格子里的物品
            Player_Item.Instance.GetItem(Player_Item.Instance.slots[SelectCount].iteminfo.ItemID);
            transform.position = Player_Item.Instance.slots[SelectCount].transform.position;
        }
    }
}
