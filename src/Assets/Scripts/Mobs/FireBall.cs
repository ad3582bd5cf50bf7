/*
 * Moves a projectile at a constant 10 units/s along the line from StartPos to TargetPos. It
 * handles two kinds of fireball. A normal fireball explodes on layers 10 or 7 and can be sent back
 * by GotPlayerAttack, after which it explodes on layers 8 or 7 instead. An explosion spawns the
 * hit particles and the BoomBOX object at the ball's position, plays a random explosion clip and
 * destroys the ball. A blaze fireball is unaffected by GotPlayerAttack and doesn't explode.
 * Instead it damages and burns plants or the player and ignites TNT on layer 10 contact.
 */
using UnityEngine;

public class FireBall : MonoBehaviour
{
    public float Speed = 1f;
    /// <summary>
    /// The velocity uses only the direction from StartPos to TargetPos, so both must be set before
    /// the first FixedUpdate.
    /// </summary>
    public Vector3 TargetPos;
    public Vector3 StartPos;

    float BallSpeed = 10f;
    Rigidbody rb;

    public AudioClip Fire;
    public AudioClip[] Explode;

    public GameObject HitPartical;
    public GameObject BoomBOX;

    Transform PlayerTrans;

    /// <summary>
    /// Set by GotPlayerAttack. It switches which layers make the ball explode.
    /// </summary>
    bool IsBack;
    public bool IsBlazeFireBall;

    public void GotPlayerAttack()
    {
        if (!IsBlazeFireBall)
        {
            Vector3 PlayerPos = PlayerTrans.position;

            // The new path runs from just above the player through the ball's current spot, so the
            // ball now travels directly away from the player.
            StartPos = new Vector3(PlayerPos.x, PlayerPos.y + 0.4f, PlayerPos.z);
            TargetPos = transform.position;
            IsBack = true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        PlayerTrans = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        rb = GetComponent<Rigidbody>();

        SoundManager.Instance.audioSource.PlayOneShot(Fire);
    }

    private void FixedUpdate()
    {
        // The direction is recomputed every physics step from the two points, and the ball's own
        // position is not used. If StartPos equals TargetPos, normalized yields zero and the ball
        // stands still.
        rb.velocity = (TargetPos - StartPos).normalized * BallSpeed;
    }

    private void OnTriggerEnter(Collider collision)
    {

       
        if (!IsBlazeFireBall)
        {
            if (!IsBack)
            {
                // Before deflection, a hit on layer 10 or 7 explodes the ball.
                if (collision.gameObject.layer == 10 || collision.gameObject.layer == 7)
                {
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
                // After deflection, layer 8 or 7 explodes the ball instead, so it no longer
                // explodes on layer 10.
                if (collision.gameObject.layer == 8 || collision.gameObject.layer == 7)
                {
                    HitPartical.transform.position = transform.position;
                    Instantiate(HitPartical);
                    SoundManager.Instance.audioSource.PlayOneShot(Explode[Random.Range(0, Explode.Length)]);

                    BoomBOX.transform.position = transform.position;
                    Instantiate(BoomBOX);
                    Destroy(this.gameObject);
                }
            }
        }
        if (IsBlazeFireBall)
        {
            if(collision.gameObject.layer == 10)
            {
                if(collision.GetComponent<Plants>() != null)
                {
                    // Deals 2 damage plus the fire effect. This branch never destroys the ball, so
                    // it can hit several targets in passing.
                    collision.GetComponent<Plants>().Hurt(2);
                    collision.GetComponent<Plants>().GotFireDam();
                }
                if (collision.GetComponent<Player_Steve>() != null)
                {
                    collision.GetComponent<Player_Steve>().Hurt(1);
                    collision.GetComponent<Player_Steve>().GotFireDam();
                }
                if (collision.GetComponent<TNT>() != null)
                {
                    collision.GetComponent<TNT>().Ingnite();
                }
            }
        }
     
  
    }
}
