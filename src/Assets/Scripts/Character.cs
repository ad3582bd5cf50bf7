/*
 * Casts a 2-unit ray down from half a unit above the object against layer 7 and reads the hit
 * collider's Grid.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public void GridCheck()
    {
        if (Physics.Raycast(new Ray(new Vector3(transform.position.x, transform.position.y+0.5f, transform.position.z), new Vector3(0, -1, 0)), out RaycastHit Hit, 2, 1 << 7)) //只对7进行射线的打印
        {
            Grid cell=Hit.collider.GetComponent<Grid>();
          
        }
     
    }

}
