using UnityEngine;

/// <summary>
/// 生成地板
/// </summary>
public class CreateGrid : MonoBehaviour
{
    public GameObject Grid;
    public bool IsNether;
    public GameObject[] Blocks;
    // Start is called before the first frame update
    void Start()
    {
        if (!IsNether)
        {

                // This lays a 9 by 5 block 2 units apart: x from 24 down to 8, and z from 8 to 16.
                for (float i = 24; i >= 7.0f; i -= 2)
                {
                    for (float j = 8; j <= 16.0f; j += 2)
                    {
                        // The prefab itself is moved before each copy, so the clone takes that
                        // position.
                        Grid.transform.position = new Vector3(i, 4.5f, j);
                        Instantiate(Grid, transform);
                    }

                }
        }
       

        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
