/*
 * Keeps the first instance in a static field and changes the background music by playing a new
 * clip on the first audioSource entry.
 */
using UnityEngine;

//背景音乐，音量由SoundManager设置
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public AudioSource MainTitle;//标题音乐，可以为空
    public AudioSource[] audioSource;

    void Awake()
    {
        if (instance == null) instance = this;
    }

    public void ChangeMusic(AudioClip clip)
    {
        audioSource[0].clip = clip;
        audioSource[0].Play();
    }
}
