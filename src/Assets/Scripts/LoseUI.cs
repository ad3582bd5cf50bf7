using UnityEngine;

public class LoseUI : MonoBehaviour
{
    public static LoseUI instance;

    public bool IsLose;//怪物进家了
    public GameObject LosePanel;

    void Awake()
    {
        instance = this;
        Time.timeScale = 1;//上一关失败时暂停了时间
    }

    void Update()
    {
        if (IsLose)
        {
            LosePanel.SetActive(true);
        }
    }
}
