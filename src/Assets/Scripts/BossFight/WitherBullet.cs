/*
 * Moves a boss bullet in a fixed direction and makes it explode when it enters certain layers. A
 * blue bullet can be sent back by GotPlayerAttack, after which it explodes on a different set of
 * layers.
 */
using UnityEngine;

public class WitherBullet : MonoBehaviour
{
    public enum Type
    {
        blue,
        dark
    }
    public float BallSpeed = 10;

    [HideInInspector]
    public Vector3 TargetPos;
    [HideInInspector]
    public Vector3 StartPos;
    Rigidbody rb;

    public AudioClip Shoot;
    public AudioClip[] Explode;

    public GameObject HitPartical;
    public GameObject BoomBOX;

    public Type type;

    Transform PlayerTrans;

    bool IsBack;

    /// <summary>
    /// Only blue bullets react: the new direction runs from just above the player (y + 0.4) through
    /// the bullet's current spot, so it flies away from the player, and IsBack switches the hit
    /// layers.
    /// </summary>
    public void GotPlayerAttack()
    {
        if (type == Type.blue)
        {
            var PlayerPos = PlayerTrans.position;
            StartPos = new Vector3(PlayerPos.x, PlayerPos.y + 0.4f, PlayerPos.z);
            TargetPos = transform.position;
            IsBack = true;
        }

    }


    void Start()
    {
        PlayerTrans = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        rb = GetComponent<Rigidbody>();
        SoundManager.Instance.audioSource.PlayOneShot(Shoot);
    }

    void FixedUpdate()
    {
        // Velocity is rebuilt from the two points every physics step, so the bullet does not home
        // in and keeps going past TargetPos.
        rb.velocity = (TargetPos - StartPos).normalized * BallSpeed;

    }

    private void OnTriggerEnter(Collider collision)
    {
        if (!IsBack)
        {
            if (collision.gameObject.layer == 10 || collision.gameObject.layer == 7)
            {
                // The prefab's own position is set before Instantiate, so the copy appears at the
                // bullet.
                HitPartical.transform.position = transform.position;
                Instantiate(HitPartical);
                SoundManager.Instance.audioSource.PlayOneShot(Explode[Random.Range(0, Explode.Length)]);
                BoomBOX.transform.position = transform.position;
                Instantiate(BoomBOX);
                Destroy(this.gameObject);

            }
        }
        if (IsBack)
        {
            if (collision.gameObject.layer == 8 || collision.gameObject.layer == 7)
            {
                HitPartical.transform.position = transform.position;
                Instantiate(HitPartical);
                SoundManager.Instance.audioSource.PlayOneShot(Explode[Random.Range(0, Explode.Length)]);
                BoomBOX.transform.position = transform.position;
                var unit = Instantiate(BoomBOX);
                // A returned bullet's blast has NotSelfDam cleared on the FireBallBoom of its
                // child named Cube.
                unit.transform.Find("Cube").GetComponent<FireBallBoom>().NotSelfDam = false;
                Destroy(this.gameObject);
            }
        }

    }
}
