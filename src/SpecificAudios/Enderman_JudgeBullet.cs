/*
 * When a Bullet-tagged object enters this trigger, sets the enderman's IsPortl and its IsWalkF
 * animation flag. If SoundManager's PortalCan allows it, it plays the first portal clip, stamps
 * PortalTimer, and plays the second clip 0.1 s later.
 */
using UnityEngine;

public class Enderman_JudgeBullet : MonoBehaviour
{
    public Enemy_Enderman enderman;

    public AudioClip[] Portal;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Bullet"))
        {
            enderman.IsPortl = true;
           
            enderman._animator.SetBool("IsWalkF", true);
            if (SoundManager.Instance.PortalCan)
            {
                
                SoundManager.Instance.audioSource.PlayOneShot(Portal[0]);
                // Invoke finds the method by its name, so renaming PlaySecondPortalSound silences
                // the delayed clip.
                Invoke("PlaySecondPortalSound", 0.1f);
                SoundManager.Instance.PortalTimer = Time.time;
            }
        }
    }
    public void PlaySecondPortalSound()
    {
        SoundManager.Instance.audioSource.PlayOneShot(Portal[1]);
    }
}
