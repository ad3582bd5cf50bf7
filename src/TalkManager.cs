/*
 * Steps through a scripted dialogue in which each index pairs a line in TextString, a clip in
 * DaveTalk and an animation value in AnimPlayOrder. Start shows entry 0. Each click or joystick A
 * press more than a second after the last one shows the next entry. Once the AnimPlayOrder entries
 * run out, clicks only count upward until the dialogue ends, either through GoOn or by showing
 * Him.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkManager : MonoBehaviour
{
    public static TalkManager instance;

    [HideInInspector]
    public Text text;
    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public bool TalkOver;

    [Header("Set")]
    //播放值的顺序（大于文本顺序）
    public AudioClip[] DaveTalk;
    public string[] TextString;
    public int[] AnimPlayOrder;
    //同种动画播放顺序
    private int textCount = 1;
    private float timer = 0;

    public bool NotGoOn;
    public GameObject Him;
    // Start is called before the first frame update
    void Start()
    {
        if(Him != null)
        {
            Him.SetActive(false);
        }
        instance = this;
        text.text = TextString[0];
        timer = Time.time;
        SoundManager.Instance.audioSource.PlayOneShot(DaveTalk[0]);
        animator.SetInteger("Say", AnimPlayOrder[0]);
    }
    // Update is called once per frame
    void Update()
    {
        if ((Input.GetMouseButtonDown(0) || InputCenter.instance.JoyStickA))
        {
            // Bounded by AnimPlayOrder's length, so DaveTalk and TextString need at least that
            // many entries.
            if(!TalkOver && timer + 1 < Time.time && textCount < AnimPlayOrder.Length)
            {
                timer = Time.time;
                animator.SetInteger("Say", AnimPlayOrder[textCount]);
                SoundManager.Instance.audioSource.PlayOneShot(DaveTalk[textCount]);
                text.text = TextString[textCount];
                textCount++;
            }
        }
        //跳转
        if ((Input.GetMouseButtonDown(0) || InputCenter.instance.JoyStickA))
        {
            // Example with 3 AnimPlayOrder and 4 TextString entries: two clicks show entries 1 and
            // 2. One more click after 2 seconds raises textCount to 4 and calls GoOn.
            if (!TalkOver && timer + 2 < Time.time && textCount >= AnimPlayOrder.Length)
            {
                timer = Time.time;
                textCount++;
            }
        }
        if(textCount >= TextString.Length && !NotGoOn)
        {
            GoOn();
        }
        // With NotGoOn set, one extra click is needed, and Him is shown instead of the Over
        // animation. Him must be assigned.
        if(textCount >= TextString.Length + 1 && NotGoOn)
        {
            Him.SetActive(true);
            TalkOver = true;
        }  
    }
    public void GoOn()
    {
        animator.SetBool("Over", true);
        TalkOver = true;
    }
}
