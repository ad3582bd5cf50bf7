/*
 * Pushes the object toward positive x at 4 units per second through its Rigidbody. About 0.1 s
 * after start, it plays the first two clips together through SoundManager, only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChainSawMan : MonoBehaviour
{
    private Rigidbody rb;
    public AudioClip[] audioClips;
    private float timer;
    private bool soundPlayed;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        timer = Time.time;
    }
    private void FixedUpdate()
    {
        rb.velocity = new Vector3(4, 0, 0);
    }
    // Update is called once per frame
    void Update()
    {
        if (!soundPlayed && timer+0.1f<Time.time)
        {
            SoundManager.Instance.audioSource.PlayOneShot(audioClips[0]);
            SoundManager.Instance.audioSource.PlayOneShot(audioClips[1]);
            soundPlayed = true;
        }
        
    }
}
