/*
 * Keeps one Always-tagged object across scene loads and destroys this one whenever more than one
 * exists.
 */
using UnityEngine;

public class Dont : MonoBehaviour
{
    void Start()
    {
        if (GameObject.FindGameObjectsWithTag("Always").Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }

    }

    void Update()
    {

    }
}
