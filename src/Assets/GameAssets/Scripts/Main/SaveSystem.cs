using UnityEngine;

//存档：数据以Json字符串存进PlayerPrefs
public static class SaveSystem
{
    /// <summary>
    /// JsonUtility writes only the fields it can serialize, such as public fields.
    /// </summary>
    public static void SaveByPref(string key, object data)
    {
        PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
    }

    public static string LoadByPref(string key)
    {
        return PlayerPrefs.GetString(key);
    }
}
