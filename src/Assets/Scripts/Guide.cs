/*
 * When a Fire_1 trigger touches this object, it spawns the wall prefab at a fixed world position
 * and removes itself, so it fires at most once.
 */
using UnityEngine;

public class Guide : MonoBehaviour
{
    public GameObject wall;

    private void Start()
    {
      
    }

    private void Update()
    {
      
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.GetComponent<Fire_1>() != null)
        {
            // The prefab's own transform is moved before instantiating, so the copy is created at
            // this position.
            wall.transform.position = new Vector3(-10f, 5f, 13.16f);
            Instantiate(wall);
            Destroy(gameObject);
        }
      
    }
}
