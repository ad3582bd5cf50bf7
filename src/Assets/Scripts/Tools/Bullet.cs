/*
 * Moves a pea along -x, damages an Enemy on layer 8 and stops on layer 7; ChangeState turns it
 * into a fire pea with more damage.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float BulletSpeed;
    public int Damage;

    public AudioClip[] HitSound;

    Rigidbody rb;

    public bool IsFire;

    
    public GameObject fire;
    public AudioClip[] FirSound;
    public Material firepea;
    MeshRenderer mr;
    public void ChangeState()
    {
        IsFire=true;
        fire.SetActive(true);
        mr.material=firepea;

    }

    /// <summary>
    /// Caching here rather than in Start lets ChangeState run right after Instantiate.
    /// </summary>
    void Awake()
    {
        mr=GetComponent<MeshRenderer>();
        rb = GetComponent<Rigidbody>();

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            // Destroy takes effect after this frame, so the damage below still runs.
            Destroy(this.gameObject);
            if (!IsFire)
            {
                   SoundManager.Instance.audioSource.PlayOneShot(HitSound[Random.Range(0,HitSound.Length)]);
                 
                 other.gameObject.GetComponent<Enemy>().Hurt(Damage);
            }
          
            else
            {
                if (!other.gameObject.GetComponent<Enemy>().AntiFire)
                {
                     SoundManager.Instance.audioSource.PlayOneShot(FirSound[Random.Range(0,FirSound.Length)]);
                    
                    // Fire peas deal 1.5 times Damage cut to an int, so Damage 5 gives 7. An
                    // AntiFire enemy instead takes normal damage with the plain hit sound.
                    other.gameObject.GetComponent<Enemy>().Hurt((int)(1.5f*Damage));
                    
                }
                else
                {
                    SoundManager.Instance.audioSource.PlayOneShot(HitSound[Random.Range(0,HitSound.Length)]);
                 
                     other.gameObject.GetComponent<Enemy>().Hurt(Damage);
                }
            }

            //伤害敌人
           
        }

        if (other.gameObject.layer == 7)
        {
             SoundManager.Instance.audioSource.PlayOneShot(HitSound[Random.Range(0,HitSound.Length)]);
            Destroy(this.gameObject);
        }
    }


    void FixedUpdate()
    {
        // Velocity is set every physics step, and the pea is removed once x is below 5.
        if (transform.position.x < 5)
        {
            Destroy(this.gameObject);
        }
        rb.velocity = new Vector3(-BulletSpeed, 0, 0);
    }
}
