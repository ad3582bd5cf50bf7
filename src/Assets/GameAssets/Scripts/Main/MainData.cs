//MainSystem的存档数据
[System.Serializable]
public class MainData
{
    /// <summary>
    /// Stored as JSON under the MainSystem key. True selects the slim mesh set.
    /// </summary>
    public bool IsSlimPlayer;
}
