/*
 * Keeps Childd hidden at first and shows it once CameraMove reports SelectOn; this script never
 * hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardSaveSystem : MonoBehaviour
{
    public GameObject Childd;

    void Start()
    {
        Childd.SetActive(false);
    }

    void Update()
    {
        if (CameraMove.instance.SelectOn)
        {
            Childd.SetActive(true);
        }
    }
}
