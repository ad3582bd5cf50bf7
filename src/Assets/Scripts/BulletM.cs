/*
 * Moves a bullet toward negative x through its Rigidbody and removes it once it passes x 5,
 * outlives DisTime, or enters a layer 8 or layer 7 trigger. Those trigger hits play a random hit
 * sound, and layer 8 hits also pass Damage to that object's Enemy.
 */
using UnityEngine;

public class BulletM : MonoBehaviour
{
    public float BulletSpeed;
    public int Damage;
    public AudioClip[] HitSound;
    private float Timer;
    public float DisTime;
    private Rigidbody rb;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        Timer = Time.time;
    }

    void Update()
    {
        if (transform.position.x < 5)
        {
            Destroy(gameObject);
        }
        // Timer holds the start time, so with DisTime 3 a bullet started at 10 s goes after 13 s.
        if (Timer + DisTime < Time.time)
        {
           Destroy(gameObject);
        }
    }
    void FixedUpdate()
    {
        rb.velocity = new Vector3(-BulletSpeed, 0, 0);//左边-
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            SoundManager.Instance.audioSource.PlayOneShot(HitSound[Random.Range(0, HitSound.Length)]);
            Destroy(gameObject);
            other.gameObject.GetComponent<Enemy>().Hurt(Damage);
        }
        if (other.gameObject.layer == 7)
        {
            SoundManager.Instance.audioSource.PlayOneShot(HitSound[Random.Range(0, HitSound.Length)]);
            Destroy(gameObject);
        }
    }
}
