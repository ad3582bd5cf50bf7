/*
 * Acts as a level-select marker. Each frame it checks the player's distance: within Distance it
 * turns on UIforSelect and sets the animator's IsClose to false, and farther away it sets IsClose
 * to true but leaves the UI object on. Its hidden fields, other than PlayerTrans found by the
 * Player tag in Awake, must be assigned from outside.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class smallTree : MonoBehaviour//选择关卡树
{

    [HideInInspector] public GameObject UIforSelect;
    [HideInInspector] public Transform PlayerTrans;
    [HideInInspector] public float Distance;
    [HideInInspector] public Animator UIanimator;//选择关卡动画
    public int Level;


    private void Awake()
    {
        PlayerTrans = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if ((PlayerTrans.position - transform.position).magnitude < Distance)
        {
            UIanimator.SetBool("IsClose", false);
            UIforSelect.SetActive(true);
        }
        else
        {
            UIanimator.SetBool("IsClose", true);

        }
    }

    public void LoadLevel()
    {
        // Level is taken as a build index, not a scene name.
        SceneManager.LoadSceneAsync(Level);
    }

}
