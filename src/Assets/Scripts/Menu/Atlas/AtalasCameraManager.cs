/*
 * Plays a click and sets the Go and Back bools on the first child's Animator, with one set true
 * and the other false; at Start, the public animator field is replaced by that child's Animator.
 */
using UnityEngine;

public class AtalasCameraManager : MonoBehaviour
{
    public Animator animator;
    AudioClip Buttonclip;

    void Start()
    {
        animator = transform.GetChild(0).gameObject.GetComponent<Animator>();
        Buttonclip = Resources.Load("Sound/click") as AudioClip;


    }
    public void Go()
    {
        SoundManager.Instance.audioSource.PlayOneShot(Buttonclip);
        animator.SetBool("Go", true);
        animator.SetBool("Back", false);
    }
    public void Back()
    {
        SoundManager.Instance.audioSource.PlayOneShot(Buttonclip);
        animator.SetBool("Go", false);
        animator.SetBool("Back", true);
    }
}
