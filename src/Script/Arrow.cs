/*
 * Flies an arrow toward positive x, playing Bow on spawn and removing it past x 30 or when it hits
 * layer 10, layer 7 or the Player. Layer 10 non-players take Damage as Plants and the Player as
 * Player_Steve, and layer 10 or 7 hits play a random attack sound.
 */
using UnityEngine;


public class Arrow : MonoBehaviour
{
    public float Movespeed;
    public int Damage;
    public AudioClip[] AttackSound;
    public AudioClip Bow;
    private Rigidbody rb;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        SoundManager.Instance.audioSource.PlayOneShot(Bow);
    }

    void Update()
    {
        if (transform.position.x > 30)
        {
            Destroy(gameObject);
        }
    }
    private void FixedUpdate()
    {
        rb.velocity = new Vector3(Movespeed, 0, 0);
    }
    private void OnTriggerEnter(Collider other)
    {
        // The Player tag is excluded here so that a Player on layer 10 is hurt only by the branch
        // below.
        if (other.gameObject.layer == 10 && !other.gameObject.CompareTag("Player"))
        {
            Destroy(gameObject);
            other.gameObject.GetComponent<Plants>().Hurt(Damage);
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[Random.Range(0, AttackSound.Length)]);
        }
        if (other.gameObject.CompareTag("Player"))
        {
            Destroy(gameObject);
            other.gameObject.GetComponent<Player_Steve>().Hurt(Damage);
        }
        if (other.gameObject.layer == 7)
        {
            Destroy(gameObject);
            SoundManager.Instance.audioSource.PlayOneShot(AttackSound[Random.Range(0, AttackSound.Length)]);
        }
    }
}
