/*
 * Ends card selection. If the card count is within the limit, it sets SelectOver, starts the
 * camera's and this animator's transitions, hides itself and plays a click sound. Joystick button
 * 1 does the same as a click.
 */
using UnityEngine;
using UnityEngine.UI;

//Start按钮

public class StartButton : MonoBehaviour
{
    public bool SelectOver;
    public static StartButton instance;
    public Animator _csanimator;

    public AudioClip GraveButton;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        // Only reacts while selection is not over and the camera reports SelectOn.
        if(!SelectOver && CameraMove.instance.SelectOn && Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            ButtonDown();
        }
    }
    public void ButtonDown()
    {
        // Passes when NowCardAmount is at most MaxCardAmount, even when no cards are picked.
        if (CardManager.instance.MaxCardAmount >= CardManager.instance.NowCardAmount)
        {
            SelectOver = true;
            CameraMove.instance.gameObject.GetComponent<Animator>().SetBool("CardOver", true);
            _csanimator.SetBool("IsOut", true);
            gameObject.SetActive(false);

            SoundManager.Instance.audioSource.PlayOneShot(GraveButton);
        }
    }
}
