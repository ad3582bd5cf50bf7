/*
 * Builds the level-complete panel. Start loads a Describe prefab from Resources under the
 * NextLevel child and fills its Name and Function texts from targetPlants' Atalasdata, or from the
 * Name and DescriptionText fields when no plant is set. It also sets the button label, and when a
 * plant is given it shows the plant's card sprite and cost. The two public methods load scenes.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

//通关界面设置
public class UIWinManager : MonoBehaviour
{
    [HideInInspector]
    public Text text;
    public Plants targetPlants;
    GameObject Description;

    [Header("如果没有targetPlants")]
    public string Name;
    [Multiline]
    public string DescriptionText;
    private void Start()
    {
        // Needs a Resources prefab named Describe with children Name and Function.
        Description = Resources.Load("Describe") as GameObject;
        GameObject newDescription = Instantiate(Description, transform.Find("NextLevel").transform);

        if(targetPlants != null)
        {
            newDescription.transform.Find("Name").GetComponent<Text>().text = targetPlants.Atalasdata.name;
            newDescription.transform.Find("Function").GetComponent<Text>().text = targetPlants.Atalasdata.function;
        }
        else
        {
            newDescription.transform.Find("Name").GetComponent<Text>().text = Name;
            newDescription.transform.Find("Function").GetComponent<Text>().text = DescriptionText;
        }
        
        text = transform.Find("NextLevel").transform.Find("Text (Legacy)").GetComponent<Text>();
        text.text = "返回选关界面";
        if (targetPlants != null)
        {
            transform.Find("Card").transform.Find("Image").GetComponent<Image>().sprite = targetPlants.Atalasdata.CardSprite;
            // The second child of this object gets the EmptyCard sprite, so child order matters.
            transform.GetChild(1).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/EmptyCard");
            transform.Find("Card").GetChild(1).gameObject.GetComponent<Text>().text = targetPlants.Atalasdata.Consume;
        }
    }
    public void LoadNextLevel()
    {
        // ToWhichScene 0 opens Select_mainWorld and 1 opens Select_Nether; any other value loads
        // nothing.
        if (Setting.Instance.ToWhichScene == 0)
        {
            SceneManager.LoadSceneAsync("Select_mainWorld");
        }
        if (Setting.Instance.ToWhichScene == 1)
        {
            SceneManager.LoadSceneAsync("Select_Nether");
        }
    }
    public void BackToMainTitle()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadSceneAsync(0);
    }
}
