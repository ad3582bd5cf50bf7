/*
 * Sells the item of the linked Stuff for Value points taken from Intro. The slot is dimmed while
 * the player cannot afford it, and a click pays and adds a copy of the item to the inventory
 * through SlotManager. Hovering shows the item with its price.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExchangerSlots : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    private Image thisimage;
    public int Value;
    [HideInInspector] public AudioClip Pop;
    [HideInInspector] public Image Black;
    public Text text;
    public ItemInformation info;
    public Stuff stuff;
    private void Start()
    {
        thisimage = GetComponent<Image>();
        thisimage.sprite = stuff.Iteminfo.sprite;
        text.text = Value.ToString();
        info = stuff.Iteminfo;
    }
    private void Update()
    {
        if (Value <= Intro.instance.Value)
        {
            Black.color = new Color(0, 0, 0, 0);
        }
        else
        {
            Black.color = new Color(0,0,0,0.4f);
        }
    }

    public void ButtonDown()
    {
        // Example: with a Value of 5 and 4 points nothing happens, and with 7 points 2 points
        // remain.
        if (Intro.instance.Value >= Value)
        {
            Intro.instance.LoseValue(Value);
            SlotManager.instance.AddNewItem(info.ShallowClone());
            SoundManager.Instance.audioSource.PlayOneShot(Pop);
        }
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ItemInfo.Instance.ChangeText_store(info,Value);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ItemInfo.Instance.OnSlotOut();
    }
}
