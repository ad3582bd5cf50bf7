using UnityEngine;

public class AppearWhen : MonoBehaviour
{
    public int whenl;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Once the object is hidden, its Update stops running, so it never shows again on its own.
        if (whenl > Setting.Instance.LevelNow)
        {
            gameObject.SetActive(false);
        }
    }
}
