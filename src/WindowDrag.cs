/*
 * Moves the inventory object with the pointer on press, drag and release. It places the object at
 * the pointer's screen position, raised by Distance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WindowDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public GameObject inventory;
    public float Distance;
    public void OnDrag(PointerEventData eventData)
    {
        // Example: a pointer at (400, 300) with Distance 50 gives (400, 350, 0); z is always 0.
        inventory.transform.position = new Vector3(eventData.position.x, eventData.position.y + Distance);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        inventory.transform.position = new Vector3(eventData.position.x, eventData.position.y + Distance);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        inventory.transform.position = new Vector3(eventData.position.x, eventData.position.y + Distance);
    }
    void Start()
    {

    }
    void Update()
    {

    }
}
