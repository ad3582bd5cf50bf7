using UnityEngine;

public class LightManager : MonoBehaviour
{
    public Transform Sunlight;

    public static LightManager instance;

    public float RotateSpeed;
    public bool IsRandomTime;
    // Start is called before the first frame update
    void Start()
    {

        // Replaces any inspector value with the child named "SunLight".
        Sunlight = transform.Find("SunLight");

        instance = this;
        if (IsRandomTime)
        {
            Sunlight.Rotate(Random.Range(0, 360),0,0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Turns the sun about its local X axis at RotateSpeed degrees per second.
        Sunlight.Rotate(RotateSpeed*Time.deltaTime,0,0,Space.Self);
    }
}
