using UnityEngine;

public class ResetPlace : MonoBehaviour
{
    public Transform PlayerTrans;
    public Vector3 StartPos;
    // Start is called before the first frame update
    void Start()
    {
        PlayerTrans = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();

    }

    /// <summary>
    /// Moves the Player-tagged object back to StartPos. Start must have run first.
    /// </summary>
    public void ResetP()
    {
        PlayerTrans.position = StartPos;
        Debug.Log("1");
    }
}
