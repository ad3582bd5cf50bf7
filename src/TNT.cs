/*
 * Arms an explosive object once via Ingnite (upward hop, "Boom" animation, fuse sounds); Boom
 * plays a random explosion sound, spawns the blast prefab here, shakes the camera and destroys the
 * object.
 */
using UnityEngine;

public class TNT : MonoBehaviour
{
    bool IsIgnite = false;
    float IgniteTimer = default;
    public float IgniteTime;
    public float JumpForce;
    public Rigidbody body;
    public GameObject TNTBoom;
    float HighLightTimer = default;
    private Animator animator;
    public AudioClip[] clips;
    public AudioClip[] explodes;

    void Start()
    {
        body = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        // The animator stays off until ignition, so the fuse animation cannot play early.
        animator.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

   public void Ingnite()
    {
        animator.enabled = true;
        GetComponent<Plants>().Invincible = true;
        // Invincible is set on every call, but the hop, tag change and sounds happen only on the
        // first.
        if (IsIgnite == false)
        {
            IsIgnite = true;
            HighLightTimer = 0.5f;
            // Adds JumpForce to the current vertical speed, e.g. falling at -2 with JumpForce 5
            // leaves 3.
            body.velocity = new Vector3(body.velocity.x, body.velocity.y + JumpForce, body.velocity.z);
            gameObject.tag = "Untagged";
            animator.SetBool("Boom", true);
            SoundManager.Instance.audioSource.PlayOneShot(clips[0]);
            SoundManager.Instance.audioSource.PlayOneShot(clips[1]);

        }


    }

   public void Boom()
    {
        SoundManager.Instance.audioSource.PlayOneShot(explodes[Random.Range(0, explodes.Length)]);
        // The prefab asset's own position is moved first, so the instantiated copy spawns at this
        // object's position.
        TNTBoom.transform.position = transform.position;
        Instantiate(TNTBoom);
        CameraMove.instance.IsCameraShake = true;
        Destroy(gameObject);
    }
}
