/*
 * Keeps the boss inactive until CameraMove.instance.IsStart is true, then activates it each frame.
 */
using UnityEngine;

public class BossManager : MonoBehaviour
{

    public GameObject Boss;

    void Start()
    {
        Boss.SetActive(false);
    }

    void Update()
    {
         if (CameraMove.instance.IsStart)
        {
            Boss.SetActive(true);
        }
    }
}
