/*
 * Handles the main menu by casting a ray from the mouse against named colliders while settings are
 * closed. Each frame it switches off all highlight lights, then lights the one for the hovered
 * collider. A click starts the game, opens settings, or opens the confirmation UI for resetting
 * progress; Clean performs that reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Select : MonoBehaviour
{
    public GameObject[] Lights;
    public GameObject UI;
    public bool Debug;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!Setting.Instance.IsSetting)
        {
            for (int i = 0; i < Lights.Length; i++)
            {
                Lights[i].SetActive(false);
            }
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.collider.name == "Collider_StartGame")
                {
                    Lights[0].SetActive(true);
                    // LevelNow 0 marks a fresh save: hovering bumps it to 1 and saves, so the
                    // click check below loads level 1.
                    if (Setting.Instance.LevelNow == 0)
                    {
                        Setting.Instance.LevelNow = 1;
                        Setting.Instance.Save();
                    }
                    else
                    {
                        if (Input.GetMouseButtonDown(0)&&Debug)
                        {
            
                            // In Debug mode a click opens a world-select scene instead:
                            // ToWhichScene 0 opens the main world and 1 the nether.
                            if (Setting.Instance.ToWhichScene == 0)
                            {
                                SceneManager.LoadSceneAsync("Select_mainWorld");
                            }
                            if (Setting.Instance.ToWhichScene == 1)
                            {
                                SceneManager.LoadSceneAsync("Select_Nether");
                            }
                                
                        }
                    }
                    if (Input.GetMouseButtonDown(0) && !Debug)
                    {
                        // Loads the scene whose build index equals LevelNow.
                        SceneManager.LoadSceneAsync(Setting.Instance.LevelNow);
                    }
                }
                if (hit.collider.name == "Collider_Option")
                {
                    Lights[1].SetActive(true);
                    if (Input.GetMouseButtonDown(0))
                    {
                        Setting.Instance.IsSetting = true;
                    }
                }
                if (hit.collider.name == "Collider_ReSave")
                {
                    Lights[2].SetActive(true);
                    if (Input.GetMouseButtonDown(0))
                    {
                        UI.SetActive(true);
                    }
                }
            }
        }
    }

    public void ShutoffUI()
    {
        UI.SetActive(false);
    }

    /// <summary>
    /// Resets LevelNow to 1 and saves it, then deletes every PlayerPrefs key and closes the
    /// confirmation UI.
    /// </summary>
    public void Clean()
    {
        Setting.Instance.LevelNow = 1;

        Setting.Instance.Save();
        PlayerPrefs.Save();
        PlayerPrefs.DeleteAll();
        UI.SetActive(false);
    }
}
