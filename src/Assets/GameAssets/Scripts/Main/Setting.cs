using System;
using UnityEngine;

/// <summary>
/// Level progress, destination world and hard mode, kept as JSON under the "Setting" key.
/// </summary>
public class Setting : MonoBehaviour
{
    [Serializable]
    public class SettingData
    {
        public int LevelNow;
        public int ToWhichScene;
        public bool IsHardMode;
    }

    public static Setting Instance;

    public int LevelNow;//已到达的最高关卡（场景序号）
    public int ToWhichScene;//0 主世界，1 下界
    public bool IsHardMode;
    public bool IsSetting;//设置面板是否打开

    public GameObject SettingPanel;

    string SaveKey = "Setting";

    void Awake()
    {
        if (Instance == null) Instance = this;//保留的Always物体上的才是单例
        // Loaded in Awake, so Start methods in the scene see the saved values.
        if (PlayerPrefs.HasKey(SaveKey))
        {
            SettingData data = JsonUtility.FromJson<SettingData>(SaveSystem.LoadByPref(SaveKey));
            LevelNow = data.LevelNow;
            ToWhichScene = data.ToWhichScene;
            IsHardMode = data.IsHardMode;
        }
    }

    void Update()
    {
        // The panel follows IsSetting every frame, so opening or closing it only needs the flag.
        if (SettingPanel != null)
        {
            SettingPanel.SetActive(IsSetting);
        }
    }

    /// <summary>
    /// Nothing saves these values automatically. Call this after changing LevelNow, ToWhichScene or
    /// IsHardMode.
    /// </summary>
    public void Save()
    {
        SettingData data = new SettingData();
        data.LevelNow = LevelNow;
        data.ToWhichScene = ToWhichScene;
        data.IsHardMode = IsHardMode;
        SaveSystem.SaveByPref(SaveKey, data);
    }

    //设置面板的关闭按钮
    public void CloseSetting()
    {
        IsSetting = false;
    }
}
