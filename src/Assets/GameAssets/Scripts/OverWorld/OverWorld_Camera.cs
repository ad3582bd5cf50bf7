using UnityEngine;

public class OverWorld_Camera : MonoBehaviour
{
    public float Yshift, Zshift;


    Transform PlayerTransform;
    private void Awake()
    {
        PlayerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {

        // Follows the player with fixed Y and Z offsets, and no offset on X.
        Vector3 target = new Vector3(PlayerTransform.position.x, PlayerTransform.position.y+Yshift, PlayerTransform.position.z+Zshift);
        // Closes 8×deltaTime of the gap each step. A 0.02 s step moves 16% of the way.
        transform.position = Vector3.Lerp(transform.position, target, 8 * Time.deltaTime);

    }

}
