/*
 * On start, either shows daveobj with the camera Animator off or hides it with the Animator on.
 * ShowUp decides, but it is forced false when Setting's LevelNow exceeds the active scene's build
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Dave : MonoBehaviour
{
    [HideInInspector]
    public GameObject daveobj;

    [HideInInspector]
    public Animator CameraAnimator;
    public static Dave instance;

    public bool ShowUp;
    void Start()
    {
        if (Setting.Instance.LevelNow > SceneManager.GetActiveScene().buildIndex)
        {
            ShowUp = false;
        }
        if (ShowUp)
        {
            CameraAnimator.enabled = false;
            daveobj.SetActive(true);
        }
        else
        {
            CameraAnimator.enabled = true;
            daveobj.SetActive(false);
        }
        instance = this;
    }


    // Update is called once per frame
    void Update()
    {

    }
}
