using UnityEngine;

//背包的开关：按钮和E键
public class OpenBagButton : MonoBehaviour
{
    public static OpenBagButton Instance;

    public bool OpenBag;//背包是否打开
    public bool EnemyEnter;//失败后不能再打开背包
    public GameObject Bag;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (InputCenter.instance.InputE)
        {
            ButtonDown();
        }
        if (EnemyEnter)
        {
            OpenBag = false;
        }
        Bag.SetActive(OpenBag);
    }

    public void ButtonDown()
    {
        if (!EnemyEnter)
        {
            OpenBag = !OpenBag;
        }
    }
}
