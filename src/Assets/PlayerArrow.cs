/*
 * An arrow that flies along its local z at 10 units per second. It is destroyed after 10 seconds,
 * when its x drops below 0, or when it hits an Enemy or something on layer 7.
 */
using UnityEngine;

public class PlayerArrow : MonoBehaviour
{
    public AudioClip bow;
    float Timer;
    // Start is called before the first frame update
    void Start()
    {
        SoundManager.Instance.audioSource.PlayOneShot(bow);

        Timer = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(0, 0,  10f * Time.deltaTime, Space.Self);

        if (Timer + 10 < Time.time||transform.position.x < 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            // Destroy takes effect at the end of the frame, so the damage and MobHate calls below
            // still run.
            Destroy(gameObject);
            var enemy = other.gameObject.GetComponent<Enemy>();
            enemy.Hurt(15);
            Player_Item.Instance.MobHate(enemy);
        }

        if (other.gameObject.layer == 7)
        {
            Destroy(gameObject);
        }
    }
}
