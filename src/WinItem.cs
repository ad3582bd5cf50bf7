/*
 * Handles a pick-up object. It accepts a click only after SetPick sets CanPick and while the
 * pointer is over it. The click starts the IsPick animation, turns off the music object, plays the
 * first WinMusic clip and shows white. SetButtona turns on two buttons and every Stuff object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//开局获取物品系统
public class WinItem : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    private bool IsEnter;
    private bool CanPick;
    public static WinItem Instance;

    private Animator animator;
    public AudioClip[] WinMusic;
    public GameObject music;
    public GameObject white;
    public GameObject[] BUTTONS;
    public GameObject[] Stuff;

    /// <summary>
    /// Replaced in Start by the Text on the second child.
    /// </summary>
    [SerializeField] private Text SumconsumeText;
    private void Awake()
    {
        Instance = this;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        IsEnter = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        IsEnter = false;
    }
    void Start()
    {
        SumconsumeText = transform.GetChild(1).gameObject.GetComponent<Text>();
        SumconsumeText.color = Color.white;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(IsEnter && CanPick && Input.GetMouseButtonDown(0))
        {
            animator.SetBool("IsPick", true);
            music.SetActive(false);
            SoundManager.Instance.audioSource.PlayOneShot(WinMusic[0]);
            // Cleared so the pick fires once, until SetPick is called again.
            CanPick = false;
            white.SetActive(true);
        }
    }
    public void SetPick()
    {
        CanPick = true;
    }
    public void SetButtona()
    {
        // BUTTONS needs at least two entries.
        BUTTONS[0].SetActive(true);
        BUTTONS[1].SetActive(true);
        for(int i = 0; i < Stuff.Length; i++)
        {
            Stuff[i].SetActive(true);
        }
    }
}
