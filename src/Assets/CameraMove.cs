/*
 * Runs the intro. Start hides the UI objects in Uit and rspobj. GameStart then shows the UI and
 * sets IsStart, and from that point Update keeps rspobj hidden. Other scripts reach this object
 * through the static instance. Setting IsCameraShake pulses the main camera's IsShake animator
 * flag.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    [HideInInspector]public  static CameraMove instance;
    private Animator _animator;
    private Animator CameraAnimator;
    [HideInInspector]
    public bool IsStart;
    public GameObject rspobj;
    [HideInInspector] public AudioClip _rsp;
    public GameObject[] Uit;
    [HideInInspector] public bool SelectOn;
    public bool IsCameraShake;

    public bool NoAppear;
    public bool IsDebugMode;

    public bool IsStartFixedCamera;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        _animator = GetComponent<Animator>();
        rspobj.SetActive(false);
        CameraAnimator = Camera.main.GetComponent<Animator>();
        for (int i = 0; i < Uit.Length; i++)
        {
            Uit[i].SetActive(false);
        }
        // Debug mode starts the game at once with the UI visible, and Update keeps this object's
        // animator disabled.
        if (IsDebugMode)
        {
            IsStart = true;
            for (int i = 0; i < Uit.Length; i++)
            {
                Uit[i].SetActive(true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (IsDebugMode)
        {
            _animator.enabled = false;
        }
        if (IsStart)
        {
            rspobj.SetActive(false);
        }

        // The flag is used up in the frame that reads it, so IsShake is true for one frame and
        // goes false on the next unless something sets the flag again.
        if (IsCameraShake)
        {
            IsCameraShake = false;
            CameraAnimator.SetBool("IsShake",true);
        }
        else
        {
            CameraAnimator.SetBool("IsShake", false);
        }
    }
    public void GameStart()
    {
        IsStart = true;
        for (int i = 0; i < Uit.Length; i++)
        {
            Uit[i].SetActive(true);
        }
    }

    public void ReadySetPlant()
    {
        rspobj.SetActive(true);
        SoundManager.Instance.audioSource.PlayOneShot(_rsp);
    }

    public void StartSelectCard()
    {
        if (!NoAppear)
        {
            SelectOn = true;
        }
    }

    /// <summary>
    /// Either NoAppear or a finished card selection in StartButton ends the card phase by setting
    /// CardOver.
    /// </summary>
    public void SetAnim()
    {
        if (NoAppear)
        {
            _animator.SetBool("CardOver", true);
        }
        if (StartButton.instance.SelectOver)
        {
            _animator.SetBool("CardOver", true);
        }
    }
}
