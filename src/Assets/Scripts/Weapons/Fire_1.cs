/*
 * Makes a pulsing fire area. Its box collider is on from 0.2 to 0.4 s of each 0.4 s cycle and off
 * the rest of the time. Whatever enters while it is on gets the fire effect. Enemies without
 * AntiFire also take 1 damage. Layer-14 objects are burned away with a sound, bullets change state
 * and TNT is ignited.
 */
using UnityEngine;

public class Fire_1 : MonoBehaviour
{
    float timer;
    BoxCollider boxcolli;
    public AudioClip BurnStuffSound;
    // Start is called before the first frame update
    void Start()
    {
        // This overwrites any clip assigned in the inspector.
        BurnStuffSound = Resources.Load("Sound/PVZSOUND/firepea") as AudioClip;
        timer = Time.time;
        boxcolli = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        // The collider is on only between 0.2 and 0.4 s after timer. Turning it back on each cycle
        // lets targets still inside register another entry, so fire is applied again every 0.4 s.
        if(timer + 0.2f < Time.time && timer + 0.4f > Time.time)
        {
            boxcolli.enabled = true;
        }
        if(timer + 0.4f < Time.time)
        {
            boxcolli.enabled = false;
            timer = Time.time;
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Plants")
        {
            // Plants only get the fire effect here and no direct damage.
            other.gameObject.GetComponent<Plants>().GotFireDam();   
        }  
        if (other.gameObject.CompareTag("Enemy"))
        {
            Enemy enemy = other.GetComponent<Enemy>();
            enemy.GotFireDam();
            if (!enemy.AntiFire)
            {
                enemy.Hurt(1);
            }
            
        }
        if (other.gameObject.CompareTag("Player"))
        {
            other.GetComponent<Player_Steve>().GotFireDam();
        }
        if(other.gameObject.layer == 14)
        {
            SoundManager.Instance.audioSource.PlayOneShot(BurnStuffSound);
            // Any layer-14 object is destroyed outright.
            Destroy(other.gameObject);
        }
        if(other.GetComponent<Bullet>() != null)
        {
            other.GetComponent<Bullet>().ChangeState();
        }
        if (other.gameObject.CompareTag("Block") && other.gameObject.GetComponent<TNT>() != null)
        {
            other.gameObject.GetComponent<TNT>().Ingnite();
        }

    }
}
