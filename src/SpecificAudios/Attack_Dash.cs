/*
 * Moves a dash hitbox toward positive x at Speed, keeping its y and z velocity, and removes it
 * past x 30. Without IsOther, it takes 500 health from Plants and hurts the Player by 9 and other
 * Enemies by 400. With IsOther, the hits are 10, 4 and 5. Self is excluded from these hits so the
 * giant's own object is never struck.
 */
using UnityEngine;

public class Attack_Dash : MonoBehaviour
{
    private Rigidbody rb;
    public float Speed;
    public GameObject Self;
    public AudioClip audioc;
    public bool IsOther;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // This replaces any Self set in the Inspector, and it needs an Enemy_GiantZombie instance
        // to exist when the dash starts.
        Self = Enemy_GiantZombie.instance.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x > 30)
        {
            Destroy(gameObject);
        }
    }
    
    private void FixedUpdate()
    {
        rb.velocity = new Vector3(Speed, rb.velocity.y, rb.velocity.z);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!IsOther)
        {
            if (other.gameObject.CompareTag("Plants"))
            {
                other.GetComponent<Plants>().Health-=500;
                SoundManager.Instance.audioSource.PlayOneShot(audioc);
            }
            if (other.gameObject.CompareTag("Player"))
            {
                other.GetComponent<Player_Steve>().Hurt(9);
            }
            if (other.gameObject.CompareTag("Enemy") && other.gameObject != Self)
            {
                other.GetComponent<Enemy>().Hurt(400);
                SoundManager.Instance.audioSource.PlayOneShot(audioc);
            }
        }
        else
        {
            if (other.gameObject.CompareTag("Plants"))
            {
                other.GetComponent<Plants>().Hurt(10);
            }
            if (other.gameObject.CompareTag("Player"))
            {
                other.GetComponent<Player_Steve>().Hurt(4);
            }
            if (other.gameObject.CompareTag("Enemy") && other.gameObject != Self)
            {
                other.GetComponent<Enemy>().Hurt(5);
                SoundManager.Instance.audioSource.PlayOneShot(audioc);
            }
        }
    }

}
