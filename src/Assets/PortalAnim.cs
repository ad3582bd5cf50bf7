using UnityEngine;

public class PortalAnim : MonoBehaviour
{
    public AudioClip portalSound;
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
        if (other.gameObject.CompareTag("Player"))
        {
            // The player object is deactivated rather than destroyed, so it can be re-enabled.
            other.gameObject.SetActive(false);
            SoundManager.Instance.audioSource.PlayOneShot(portalSound);
        }
    }
}
