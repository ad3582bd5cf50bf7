using UnityEngine;
//下界环境声音
public class EnvironmentSound : MonoBehaviour
{
    public AudioClip[] NetherSound;
    public float time;

    float Timer;
    float Bet;
    // Start is called before the first frame update
    void Start()
    {
        Timer = Time.time;
        // The first delay is time ± 3 s and later ones are time ± 2 s. With time = 10, the first
        // sound comes after 7 to 13 s.
        Bet = Random.Range(time - 3f, time + 3f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Timer + Bet < Time.time)
        {
            Timer = Time.time;
            Bet = Random.Range(time - 2f, time + 2f);
            SoundManager.Instance.audioSource.PlayOneShot(NetherSound[Random.Range(0, NetherSound.Length)]);

        }
    }
}
