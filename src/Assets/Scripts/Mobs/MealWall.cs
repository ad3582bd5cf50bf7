/*
 * Moves a wall along its own x axis at speed. Every 0.1 s it deals 1 damage to the player while
 * the player's x is behind the wall's x. Each frame it also forces the camera out of its fixed
 * view and turns off the LightManager object.
 */
using UnityEngine;

public class MealWall : MonoBehaviour
{
    public float speed;
    public AudioClip clip;

    GameObject player;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = Time.time;
        player = GameObject.FindWithTag("Player");

        SoundManager.Instance.audioSource.PlayOneShot(clip);
    }

    // Update is called once per frame
    void Update()
    {
        CameraShiftButton.instance.IsFixedCameraView = false;
        // Runs every frame while the wall exists, so the camera mode can't stay switched back.
        CameraShiftButton.instance.ChangeCamera();
        LightManager.instance.gameObject.SetActive(false);

        transform.Translate(speed * Time.deltaTime, 0f, 0f);
        // Both conditions must hold, so a player behind the wall loses 1 health roughly every 0.1
        // s.
        if (player.transform.position.x < transform.position.x && timer + 0.1f < Time.time)
        {
            player.GetComponent<Player_Steve>().Hurt(1);
            timer = Time.time;
        }
    }
}
