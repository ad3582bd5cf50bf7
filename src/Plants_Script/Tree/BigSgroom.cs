/*
 * Fires at night or in the Nether. Start marks build indices 11 to 20 as Nether and the Atalas and
 * Select_Nether scenes as idle. In idle scenes Z is hidden and nothing fires. Otherwise, at night
 * or in the Nether, a ray 8 units along -x on layer 8 drives the animator's Shoot flag and Z is
 * hidden; by day Z is shown. Shoot spawns a Bullet at Firepoint with a sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BigSgroom : MonoBehaviour
{

    public float Damgae;
    private Animator animator;
    public AudioClip[] audioClips;
    public GameObject Firepoint;
    public GameObject Bullet;
    bool IsNether;
    bool IsAtalas;
    public GameObject Z;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        int index = SceneManager.GetActiveScene().buildIndex;
        if (index > 10 && index < 21)
        {
            IsNether = true;
        }
        if (SceneManager.GetActiveScene().name == "Atalas" || SceneManager.GetActiveScene().name == "Select_Nether")
        {
            IsAtalas = true;
        }

    }


    // Update is called once per frame
    void Update()
    {
        if (IsAtalas)
        {
            Z.SetActive(false);
        }
        else if (SunManager.Instance.IsDay == false || IsNether == true)
        {
            // Enemies at x 5 or less are ignored even inside the 8-unit ray.
            if (Physics.Raycast(new Ray(Firepoint.transform.position, new Vector3(-1, 0, 0)), out RaycastHit hit, 8, 1 << 8) && hit.collider.gameObject.transform.position.x > 5)
            {

                animator.SetBool("Shoot", true);
            }
            else
            {
                animator.SetBool("Shoot", false);
            }

            Z.SetActive(false);
        }
        else
        {
            Z.SetActive(true);
        }

    }

    public void Shoot()
    {
        // The prefab is moved first because Instantiate copies its position.
        Bullet.transform.position = Firepoint.transform.position;
        Instantiate(Bullet);
        SoundManager.Instance.audioSource.PlayOneShot(audioClips[0]);
    }
}
