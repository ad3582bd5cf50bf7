/*
 * Stores the player's skin and frame-rate choices. Start creates the skin folder (under dataPath
 * on desktop, persistentDataPath on phone), shows its path, restores the slim flag from
 * PlayerPrefs and colors the two model buttons. Update labels the FPS slider while settings are
 * open, and Apply turns the same bands into Application.targetFrameRate. Player scripts call
 * ChangePlayerSlim and LoadPlayerSkin to swap meshes and apply steve.png; ChangeMeshSlim and
 * ChangeMesh flip the flag, recolor the buttons, make the player refresh and save.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MainSystem : MonoBehaviour
{
    public Slider slider;
    public Text text;

    public static MainSystem instance;

    /// <summary>
    /// Recomputed on each LoadPlayerSkin call.
    /// </summary>
    public string SkinPath;

    public bool IsSlimerPlayer;

    /// <summary>
    /// Two meshes each; indices 0 and 1 go to renderers 0 and 1.
    /// </summary>
    public Mesh[] SlimMeshData;
    public Mesh[] MeshData;

    public Image[] ButtonImage;

    public Text PathText;

    /// <summary>
    /// PlayerPrefs key under which the MainData JSON is stored.
    /// </summary>
    string SaveKey = "MainSystem";
    private void Awake()
    {

        // The assignment is unconditional, so the last MainSystem to wake becomes the instance.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        CreateSkinFolder();
        if (!InputCenter.instance.IsPhoneControll)
        {
            PathText.text = "皮肤文件路径：" + Application.dataPath + "/skin/steve.png";
        }
        else
        {
            PathText.text = "皮肤文件路径：" + Application.persistentDataPath + "/skin/steve.png";

        }
        // Without a saved key, IsSlimerPlayer keeps its Inspector value.
        if (PlayerPrefs.HasKey(SaveKey))
        {
            LoadData();
        }

        if (IsSlimerPlayer)
        {
            // Green marks the chosen model and cyan the other one; slim is button 1.
            ButtonImage[0].color=new Color(0,1,1);
            ButtonImage[1].color = Color.green;
        }else
        {
            ButtonImage[0].color = Color.green;
            ButtonImage[1].color = new Color(0, 1, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Setting.Instance.IsSetting)
        {
            // The bands are: 0.9 and above unlimited, 0.7 to 0.9 gives 120, 0.5 to 0.7 gives 90,
            // 0.3 to 0.5 gives 60, 0.1 to 0.3 gives 30, and below 0.1 gives 20. For example, 0.55
            // shows 90. Apply uses the same thresholds.
            if (slider.value >= 0.9f)
            {
                text.text = "无限制";
            }
            if (slider.value < 0.9f && slider.value >= 0.7f)
            {
                text.text = "120FPS";
            }
            if (slider.value < 0.7f && slider.value >= 0.5f)
            {
                text.text = "90FPS";
            }
            if (slider.value < 0.5f && slider.value >= 0.3f)
            {
                text.text = "60FPS";
            }
            if (slider.value < 0.3f && slider.value >= 0.1f)
            {
                text.text = "30FPS";
            }
            if (slider.value < 0.1f)
            {
                text.text = "20FPS";
            }

        }
    }

    public void Apply()
    {
        // Only applies while the settings menu is open.
        if (Setting.Instance.IsSetting)
        {
            if (slider.value >= 0.9f)
            {
                // -1 lets the platform choose its default rate, with no fixed cap.
                Application.targetFrameRate = -1;
            }
            if (slider.value < 0.9f && slider.value >= 0.7f)
            {
                Application.targetFrameRate = 120;
            }
            if (slider.value < 0.7f && slider.value >= 0.5f)
            {
                Application.targetFrameRate = 90;
            }
            if (slider.value < 0.5f && slider.value >= 0.3f)
            {
                Application.targetFrameRate = 60;
            }
            if (slider.value < 0.3f && slider.value >= 0.1f)
            {
                Application.targetFrameRate = 30;
            }
            if (slider.value < 0.1f)
            {
                Application.targetFrameRate = 20;
            }

        }
    }

    /// <summary>
    /// Expects at least two renderers in Mat.
    /// </summary>
    public void ChangePlayerSlim(SkinnedMeshRenderer[] Mat)
    {

        if (IsSlimerPlayer)
        {
            Mat[0].sharedMesh = SlimMeshData[0];
            Mat[1].sharedMesh = SlimMeshData[1];

        }

        else
        {
            Mat[0].sharedMesh = MeshData[0];
            Mat[1].sharedMesh = MeshData[1];
        }
    }


    public void LoadPlayerSkin(SkinnedMeshRenderer[] Mat)
    {
        if (!InputCenter.instance.IsPhoneControll)
        {
            SkinPath = Application.dataPath + "/skin/steve.png";
        }else
        {
            SkinPath = Application.persistentDataPath + "/skin/steve.png";
        }
        

        // Without a skin file the materials are left unchanged.
        if (File.Exists(SkinPath))
        {

            Texture2D texture2D= LoadLocalImage(SkinPath);

            texture2D.Compress(false); //贴图压缩
            // Point filtering keeps the low-resolution skin pixels sharp rather than blurred.
            texture2D .filterMode = FilterMode.Point;
            for (int i = 0; i < Mat.Length; i++)
            {
                // Using .material gives each renderer its own material instance, so the texture
                // does not change the shared asset.
                Mat[i].material.SetTexture("_MainTex", texture2D);
            }
        }


    }

    public void CreateSkinFolder()
    {
        string path;
        if (!InputCenter.instance.IsPhoneControll)
        {
            path = Application.dataPath + "/skin";
        }else
        {
            path = Application.persistentDataPath + "/skin";
        }

        // File.Exists is false for a directory, so CreateDirectory runs every time; it leaves an
        // existing folder as it is.
        if (!File.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

    }

    Texture2D LoadLocalImage( string Imagepath)
    {
        //使用文件读写功能（导入文件夹中添加System.IO命名空间）将指定路径下的图像利用二进制映射到缓存Textuer2D贴图上
        byte[] bytes = File.ReadAllBytes(Imagepath);
        // The 2x2 size is only initial, because LoadImage resizes the texture to the decoded
        // image.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(bytes);
        return texture;
    }

    public void ChangeMeshSlim()
    {
        IsSlimerPlayer = true;
        ButtonImage[0].color = new Color(0, 1, 1);
        ButtonImage[1].color = Color.green;
        // Needs an object tagged Player and refreshes whichever of the two player controllers it
        // carries.
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Steve>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Steve>().ChangeSkin();
        }
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<OverWorld_STEVE>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<OverWorld_STEVE>().ChangeSkin();
        }
        SaveData();

    }
    public void ChangeMesh()
    {
        IsSlimerPlayer = false;
        ButtonImage[0].color = Color.green;
        ButtonImage[1].color = new Color(0, 1, 1);
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Steve>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Steve>().ChangeSkin();
        }
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<OverWorld_STEVE>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<OverWorld_STEVE>().ChangeSkin();
        }
        SaveData();
    }

    public void SaveData()
    {
        MainData mainData = new MainData();
        mainData.IsSlimPlayer = IsSlimerPlayer;
        SaveSystem.SaveByPref(SaveKey, mainData);
    }

    public void LoadData()
    {
        // Reads back the JSON that SaveData stored under the same key.
        MainData mainData = JsonUtility.FromJson<MainData>(SaveSystem.LoadByPref(SaveKey));
        IsSlimerPlayer = mainData.IsSlimPlayer;
    }
}
