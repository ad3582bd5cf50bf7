/*
 * Drives one seed card during play. It counts down the cooldown while the level runs and greys the
 * card when the sun count is short or when its plant is the one currently chosen. On a click it
 * hands its plant prefab to PlantCenter, but during card selection a click removes the card and
 * frees its CardReady entry instead.
 */
using UnityEngine;
using UnityEngine.UI;


public class Card : MonoBehaviour
{
    public bool UseOnlyOnce;
    public AudioClip CardSound;
    public AudioClip NoSound;

    public int SunConsume;
    private Text SunConsumeText;
    public float Cd;
    public GameObject PlantPrefab;
    public float CdTimer;

    private Image black;
    private Image black2;
    private Image PlantsCard;
    public Sprite sprite;
    public bool CanSelect;

    public CardReady cardReady;
    private Animator animator;


    void Start()
    {
        PlantsCard = transform.Find("Picture").GetComponent<Image>();
        SunConsumeText = transform.Find("SunConsume").GetComponent<Text>();
        black = transform.Find("Black").GetComponent<Image>();
        black2 = transform.Find("Black2").GetComponent<Image>();

        SunConsumeText.text = SunConsume.ToString();
        SunConsumeText.color = Color.white;

        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (CdTimer < Cd && !CanSelect && CameraMove.instance.IsStart)
        {
            CdTimer = CdTimer + 1 * Time.deltaTime;
        }

        // Example: Cd 10 and CdTimer 4 give a fill of 0.6. The card becomes selectable once the
        // fill drops below 0.1, that is after 9 of the 10 seconds.
        black.fillAmount = 1 - CdTimer / Cd;

        if (black.fillAmount < 0.1f)
        {
            CanSelect = true;
        }

        PlantsCard.sprite = sprite;

        if (PlantCenter.Instance.Plant == PlantPrefab && PlantCenter.Instance.IsSelect)
        {
            black2.fillAmount = 1;
            black2.color = new Color(0, 0, 0, 0.7f);
        }
        else
        {
            black2.color = new Color(0, 0, 0, 0.4f);
            // A lack of sun clears CanSelect after the cooldown check above has set it. The card
            // therefore stays unselectable until SunCount reaches SunConsume.
            if (SunManager.Instance.SunCount < SunConsume)
            {
                CanSelect = false;
                black2.fillAmount = 1;
            }
            else
            {
                black2.fillAmount = 0;
            }
        }
    }

    public void OnbuttonDown()
    {
        bool cardf = false;
        // Clicking the card that is already chosen goes to PlantCenter.SetCardF instead of
        // choosing it again.
        if (PlantCenter.Instance.cardslot == this)
        {
            PlantCenter.Instance.SetCardF();
            cardf = true;
        }

        if (!cardf)
        {
            if (CanSelect && CameraMove.instance.IsStart)
            {
                SoundManager.Instance.audioSource.PlayOneShot(CardSound);
                PlantCenter.Instance.cardslot = this;
                PlantCenter.Instance.Plant = PlantPrefab;
                PlantCenter.Instance.IsSelect = true;
            }
        }
        

        if (!CanSelect && CameraMove.instance.IsStart)
        {
            SoundManager.Instance.audioSource.PlayOneShot(NoSound);
        }

        if (!StartButton.instance.SelectOver && CameraMove.instance.SelectOn && cardReady != null)
        {
            // Destroy takes effect at the end of the frame, so the lines after it still run.
            Destroy(this.gameObject);
            cardReady.IsSelected = false;
            SoundManager.Instance.audioSource.PlayOneShot(CardSound);
        }
    }

    public void ODestroy()
    {
        Destroy(gameObject);
    }
}
