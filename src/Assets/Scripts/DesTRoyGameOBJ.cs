/*
 * Offers a public method that destroys the object holding this component.
 */
using UnityEngine;

public class DesTRoyGameOBJ : MonoBehaviour
{
    public void DesTRoy()
    {
        Destroy(gameObject);
    }
}
