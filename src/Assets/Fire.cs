/*
 * A projectile that plays a random start clip and moves toward negative x at 4 units per second.
 * It damages any Enemy it enters and removes itself DisTime seconds after spawning.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    public int Damage;
    float Timer;
    public float DisTime;
    public AudioClip FireSound;
    public AudioClip[] FireStart;
    // Start is called before the first frame update
    void Start()
    {
        Timer = Time.time;
        SoundManager.Instance.audioSource.PlayOneShot(FireStart[Random.Range(0, FireStart.Length)]);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(-4f * Time.deltaTime, 0, 0f);

        // Timer holds the spawn time: with DisTime 3 and a spawn at 10 s, the object is destroyed
        // once Time.time passes 13 s.
        if (Timer + DisTime < Time.time)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            SoundManager.Instance.audioSource.PlayOneShot(FireSound);
            other.GetComponent<Enemy>().Hurt(Damage);
        }
    }
}
