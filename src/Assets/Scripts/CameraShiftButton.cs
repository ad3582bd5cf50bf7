/*
 * Switches between a fixed and a free camera view, either on a click while the pointer is over
 * this button or on InputCenter's V input. The icon is dimmed to half opacity while the pointer is
 * elsewhere.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CameraShiftButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public static CameraShiftButton instance;
    public bool PointerEnter;

    public bool IsFixedCameraView;
    public Sprite Camera_Free;
    public Sprite Camera_Fixed;

    public AudioClip ka;

    private Image _image;

    public Text text;

    public void OnPointerEnter(PointerEventData eventData)
    {
        PointerEnter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PointerEnter = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        _image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Precedence groups this as (hover and click) or InputV, so the V input toggles the view
        // even without hovering.
        if (PointerEnter && Input.GetMouseButtonDown(0)|| InputCenter.instance.InputV)
        {
            IsFixedCameraView = !IsFixedCameraView;
            ChangeCamera();
            SoundManager.Instance.audioSource.PlayOneShot(ka);
        }

        if (PointerEnter)
        {
            _image.color = new Color(1, 1, 1, 1);
        }
        else
        {
            _image.color = new Color(1, 1, 1, 0.5f);
        }
    }

    /// <summary>
    /// Fixed view sets each CameraAdjust min equal to its max, collapsing the range to x -0.4 and y
    /// 2.4, with field of view 46. Free view restores the saved xmin0, xmax0, ymin0 and ymax0
    /// values, with field of view 42.
    /// </summary>
    public void ChangeCamera()
    {
        if (IsFixedCameraView)
        {
            _image.sprite = Camera_Fixed;
            Camera.main.fieldOfView = 46;
            CameraAdjust.instance.xmin = -0.4f;
            CameraAdjust.instance.xmax = -0.4f;
            CameraAdjust.instance.ymin = 2.4f;
            CameraAdjust.instance.ymax = 2.4f;
            text.text = "固定视角";
        }

        if (!IsFixedCameraView)
        {
            _image.sprite = Camera_Free;
            Camera.main.fieldOfView = 42;
            CameraAdjust.instance.xmin = CameraAdjust.instance.xmin0;
            CameraAdjust.instance.xmax = CameraAdjust.instance.xmax0;
            CameraAdjust.instance.ymin = CameraAdjust.instance.ymin0;
            CameraAdjust.instance.ymax = CameraAdjust.instance.ymax0;
            text.text = "自由视角";
        }
    }
}
