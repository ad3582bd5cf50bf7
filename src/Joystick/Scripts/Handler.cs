/*
 * Turns a press-and-drag on this UI element into a joystick vector: the press position becomes the
 * origin, each drag moves the handle by the scaled, clamped offset and publishes it in
 * InputImport, and release recentres both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Handler : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public Transform HandleTransform;

    public Vector2 Iput;
    public Vector2 nowpos;

    public Vector2 InputImport;

    public float raduim;
    public float radium2;
    public bool isDrag;

    public static Handler instance;

    public void OnDrag(PointerEventData eventData)
    {
        nowpos = eventData.position;

        // For example, a press at (100,100), a drag to (130,140) and raduim 2 give (60,80); with
        // radium2 at 50, the clamp below shortens it to (30,40).
        Vector2 Offset = (nowpos - Iput) * raduim;

        Offset = Vector2.ClampMagnitude(Offset, radium2);

        HandleTransform.localPosition = Offset;

        InputImport = Offset;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Iput = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        HandleTransform.localPosition = Vector2.zero;
        InputImport = Vector2.zero;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null) instance = this;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
