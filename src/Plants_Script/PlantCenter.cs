/*
 * Places the plant from the selected card. Each frame a ray from the mouse on layer 7 finds a Grid
 * cell. While a card is held, a left click on an empty cell places Plant, charges the card's sun
 * cost and restarts its cooldown. Soul sand cells take only plants that carry SoulSand_Shooter. A
 * right click cancels the selection. Both paths clear the selection and, 0.1 seconds later, clear
 * Player_Steve's isSelectSun flag, which stays set while a card hovers a cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlantCenter : MonoBehaviour
{
    public Card cardslot;//用来存卡片的
    public AudioClip[] PlantSound;
    public AudioClip CardSound;//卡槽音效，目前只在取消卡片时用到
    [HideInInspector] public Grid grid;//获取册网格下标
    /// <summary>
    /// Set in Start rather than Awake, so other scripts can read it only after this Start has run.
    /// </summary>
    [HideInInspector] public static PlantCenter Instance;
    [HideInInspector] public GameObject Plant;
    public bool IsSelect;
    public bool SelectSoulSandShooter;

    void Start()
    {
        Instance = this;

    }

    // Update is called once per frame
    void Update()
    {

        //默认阳光不可点击
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 100, 1 << 7))
        {
            if (cardslot != null)
            {
                Player_Steve.Instance.isSelectSun = true;
                grid = hit.collider.gameObject.GetComponent<Grid>();
                // Plant is read whenever cardslot is set, so the two must be assigned together.
                if (Plant.GetComponent<SoulSand_Shooter>() != null)//灵魂沙上只能放置SoulSandShooter
                {
                    SelectSoulSandShooter = true;
                }
                else
                {
                    SelectSoulSandShooter = false;
                }
                // Needs a press this frame on a cell with no plant that is either not soul sand or
                // gets a SoulSand_Shooter.
                if (Input.GetMouseButtonDown(0) && grid.HasPlant == false && (grid.IsSoulSand == false || (grid.IsSoulSand == true && SelectSoulSandShooter == true)))
                {
                    if (Plant != null)//在Plant不为空时放置Plant
                    {
                        grid.CreatePlant(Plant);
                        SunManager.Instance.SunCount -= cardslot.SunConsume;
                        cardslot.CdTimer = 0;
                        cardslot.CanSelect = false;

                        SoundManager.Instance.audioSource.PlayOneShot(PlantSound[UnityEngine.Random.Range(0, PlantSound.Length)]);


                        // Single-use cards are taken out of TransPortCard's list and then removed
                        // with ODestroy.
                        if (cardslot.UseOnlyOnce == true)
                        {
                            for (int i = 0; i < TransPortCard.Instance.cardlists.Count; i++)
                            {
                                if (cardslot == TransPortCard.Instance.cardlists[i].gameObject.GetComponent<Card>())
                                {
                                    TransPortCard.Instance.cardlists.Remove(TransPortCard.Instance.cardlists[i]);
                                }
                            }
                            cardslot.ODestroy();
                        }

                        //清空
                        cardslot = null;
                        Plant = null;
                        grid = null;
                        // Invoke finds the method by its name string, so renaming SelectSUNF
                        // breaks this call without a compile error.
                        Invoke("SelectSUNF", 0.1f);
                        IsSelect = false;
                    }
                }
            }
        }

        if (Input.GetMouseButtonDown(1))
        {

            if (cardslot != null)
            {
                SetCardF();
            }
        }


    }
    private void SelectSUNF()
    {
        Player_Steve.Instance.isSelectSun = false;
    }
    /// <summary>
    /// Cancels the held card with a sound; it runs on a right click only while a card is held.
    /// </summary>
    public void SetCardF()
    {
        Plant = null;
        cardslot = null;
        grid = null;
        SoundManager.Instance.audioSource.PlayOneShot(CardSound);
        Invoke("SelectSUNF", 0.1f);
        IsSelect = false;
    }
}
