/*
 * Sets Attack while a pointer is held down on this UI element; the first instance to run Start is
 * exposed through the static instance field.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AttackButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool Attack;
    public static AttackButton instance;

    public void OnPointerDown(PointerEventData eventData)
    {
        Attack = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Attack = false;
    }

    void Start()
    {
        if (instance == null) instance = this;
    }
    void Update()
    {
    }
}
