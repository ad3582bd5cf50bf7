/*
 * Hides every object in delayObj at start. Once CameraMove reports the intro started, it adds up
 * elapsed time and shows each object when its delayTime entry is passed. The activated flags stop
 * any object from being shown a second time.
 */
using UnityEngine;

public class DelaySetActive : MonoBehaviour
{
    public GameObject[] delayObj;

    public float[] delayTime;

    private float Timer;
    bool[] activated;
    // Start is called before the first frame update
    void Start()
    {
        // Sized from delayTime but indexed by delayObj, so delayTime needs at least as many
        // entries as delayObj.
        activated =new bool[delayTime.Length];
        for (int i = 0; i < delayObj.Length; i++)
        {
            delayObj[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CameraMove.instance.IsStart)
        {
            Timer += Time.deltaTime;
        }

        for (int i = 0; i < delayObj.Length; i++)
        {
            if (Timer > delayTime[i] && !activated[i])
            {
                activated[i] = true;
                delayObj[i].SetActive(true);
            }
        }
    }
}
