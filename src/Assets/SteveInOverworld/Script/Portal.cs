/*
 * Works as a scene exit. In Start it turns itself off if its LevelWhenAppear is above Setting's
 * current level. Otherwise, when the player enters it more than a second after Start, it pauses
 * time and starts loading the scene picked by where. It then plays a random portal clip, saves the
 * player's pose and the destination, and writes PlayerPrefs to disk.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Portal : MonoBehaviour
{


    public int LevelWhenAppear;
    private float Timer;
    public enum ToWhere { MainWorld, Nether };
    public ToWhere where;
    private AudioClip[] audioclips;

    void Start()
    {
        audioclips = new AudioClip[2];
        audioclips[0] = Resources.Load("Sound/Enderman/portal") as AudioClip;
        audioclips[1] = Resources.Load("Sound/Enderman/portal2") as AudioClip;
        Timer = Time.time;
        if (LevelWhenAppear > Setting.Instance.LevelNow)
        {
            gameObject.SetActive(false);
            return;
        }
    }



    private void OnTriggerEnter(Collider other)
    {
        // Timer is set in Start, so contacts in the first second after the portal appears are
        // ignored.
        if (Time.time > Timer + 1 && other.gameObject.CompareTag("Player"))
        {
            switch (where)
            {
                case ToWhere.MainWorld:
                    // Time stays stopped until OverWorld_STEVE.Start sets timeScale back to 1.
                    Time.timeScale = 0;

                    SceneManager.LoadSceneAsync("Select_mainWorld");
                    break;
                case ToWhere.Nether:
                    Time.timeScale = 0;
                    SceneManager.LoadSceneAsync("Select_Nether");
                    break;
            }

            SoundManager.Instance.audioSource.PlayOneShot(audioclips[UnityEngine.Random.Range(0, audioclips.Length)]);
            OverWorld_STEVE.instance.SaveData();//保存玩家
            // The cast stores the enum index: 0 for MainWorld and 1 for Nether.
            Setting.Instance.ToWhichScene = (int)where;//保存玩家进入哪个场景
            Setting.Instance.Save();
            PlayerPrefs.Save();
        }

    }


}
