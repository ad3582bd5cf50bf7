/*
 * Small actions that toggle the objects in gameObj, set a flag on an animator, switch the shared
 * camera to its fixed view, or play clips through SoundManager. CameraShake also makes CameraMove
 * shake the camera.
 */
using UnityEngine;

public class AnimatorChangeState : MonoBehaviour
{
    
    public Animator[] animators;

    public GameObject[] gameObj;
    private void HimOut()
    {
        // Uses only the second animator, so animators needs at least two entries.
        animators[1].SetBool("IsGo",true);
    }

    private void DestroyGameObj()
    {
        gameObject.SetActive(false);
    }

    private void FixedCamearaView()
    {
        CameraShiftButton.instance.IsFixedCameraView = true;
        CameraShiftButton.instance.ChangeCamera();
    }

    private void PlaySound(AudioClip audioclip)
    {
        SoundManager.Instance.audioSource.PlayOneShot(audioclip);
    }
    void SetObjActive(int i)
    {
        gameObj[i].SetActive(true);
    }
    void SetObjFalse(int i)
    {
        gameObj[i].SetActive(false);
    }
     void CameraShake( AudioClip explodesound)
    {
        CameraMove.instance.IsCameraShake = true;
        SoundManager.Instance.audioSource.PlayOneShot(explodesound);
    }
}
