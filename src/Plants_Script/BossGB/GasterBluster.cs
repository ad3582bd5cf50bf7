/*
 * Plays Ready when it spawns. Shoot plays the shot sound, turns on Fire and starts a slide of 14
 * units per second along world x. The slide goes toward negative x in the Atalas scene and
 * positive x elsewhere. The object destroys itself once x goes past 70 either way. CameraShake
 * only raises CameraMove's shake flag.
 */
using UnityEngine;

public class GasterBluster : MonoBehaviour
{
    public AudioClip Ready;
    public AudioClip ShootSound;

    public GameObject Fire;

    bool IsShooting;
    bool IsAtalas;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.Instance.audioSource.PlayOneShot(Ready);
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name== "Atalas")
        {
            IsAtalas = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (IsShooting == true)
        {
            //移动射击
            if(IsAtalas == false)
            {
                transform.Translate(14 * Time.deltaTime, 0, 0, Space.World);

            }
            else
            {
                transform.Translate(-14 * Time.deltaTime, 0, 0, Space.World);

            }
        }
        // The bounds check also runs before Shoot, so a bluster spawned past ±70 is removed at
        // once.
        if(transform.position.x >70 || transform.position.x < -70)
        {
            Destroy(this.gameObject);
        }
    }
    public void Shoot()
    {
        SoundManager.Instance.audioSource.PlayOneShot(ShootSound);
        Fire.SetActive(true);
        IsShooting = true;
    }
    //摄像机震动
    public void CameraShake()
    {
        CameraMove.instance.IsCameraShake = true;
    }



}
