/*
 * Smoothly follows the tagged Player at offset X, Y, clamped to the xmin to ymax box, but only
 * while CameraMove.instance.IsStart holds. The player's z drives the camera's z, and the height
 * stays at 2.
 */
using UnityEngine;

public class CameraAdjust : MonoBehaviour
{
    //记录目标位置
    public Transform PlayerTrans;

    //目标和摄像机之间的位置差
    public float X;
    public float Y;

    public float xmin;
    public float xmax;
    public float ymin;
    public float ymax;
    public static CameraAdjust instance;
    void Start()
    {
        // The starting bounds are copied into the xmin0 fields so they stay available after the
        // live bounds change.
        xmin0 = xmin;
        xmax0 = xmax;
        ymin0 = ymin;
        ymax0 = ymax;
        instance = this;
        PlayerTrans = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        if (CameraMove.instance.IsStart)
        {
            float x = Mathf.Clamp(PlayerTrans.position.x + X, xmin, xmax);
            float y = Mathf.Clamp(PlayerTrans.position.z + Y, ymin, ymax);
            //低平滑过渡摄像机到目标位置 
            Vector3 target = new Vector3(x, 2.0f, y);
            transform.position = Vector3.Lerp(transform.position, target, 4 * Time.deltaTime);
        }

    }
    public float xmin0;
    public float xmax0;
    public float ymin0;
    public float ymax0;
}
