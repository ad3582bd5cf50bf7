using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds inspector references only; Start and Update have no body.
/// </summary>
public class Light_over : MonoBehaviour
{
    public GameObject[] Lights;
    public Transform Sunlight;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        

    }

}
