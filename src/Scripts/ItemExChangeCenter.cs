/*
 * Swaps item data between a slot and the dragged item. InfoTrans writes iteminfoFrom into target's
 * Slot and iteminfoTo into ItemDrag.Instance, so target and both fields must be set first.
 */
using UnityEngine;

public class ItemExChangeCenter : MonoBehaviour
{
    public static ItemExChangeCenter Instance;

    // 这个类用于中转物体 自我理解就像是桥梁
    public GameObject target;
    public ItemInformation iteminfoFrom;
    public ItemInformation iteminfoTo;
    
    public Slot[] slots;
    
    public bool IsDrag = false;
    
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    public void InfoTrans()
    {
        target.GetComponent<Slot>().iteminfo = iteminfoFrom;
        ItemDrag.Instance.iteminfo = iteminfoTo;
    }
}
