/*
 * Drives controller cursor selection over the child card slots under this object. Start loads two
 * slot sprites. In cardready mode it collects each child's CardReady and Image at once; in card
 * mode it only sizes the arrays and fills them in StartWhenTypeIsCard once CameraMove reports the
 * game started. Each Update repaints every slot, moves NowSelectedCard one step per D-pad press
 * and clamps it to ActiveChildCount. In cardready mode it also passes joystick A to the selected
 * CardReady. ActiveChildCount stays 0 until Counter or StartWhenTypeIsCard runs, each 0.1 s after
 * its trigger.
 */
using UnityEngine;
using UnityEngine.UI;
public class NumOrder : MonoBehaviour
{
    /// <summary>
    /// Index of the highlighted child, kept within 0..ActiveChildCount-1 by the clamps at the end
    /// of Update.
    /// </summary>
    public int NowSelectedCard;

    public CardReady[] cardReadys;

    public Card[] cards;
    public Image[] cardReadysImages;

    /// <summary>
    /// While this is 0 the clamps leave NowSelectedCard at -1, so no slot is highlighted and the A
    /// press is skipped by its ActiveChildCount &gt; 0 check.
    /// </summary>
    public int ActiveChildCount;

    /// <summary>
    /// One-shot guards, so each delayed Invoke is scheduled only once.
    /// </summary>
    bool counterInvoked;

    bool cardStartInvoked;

    /// <summary>
    /// Edge latch: a held direction moves the cursor only once until all four D-pad directions are
    /// released.
    /// </summary>
    bool joystickHeld;

    /// <summary>
    /// Index 0 is the plain slot sprite and index 1 the highlighted one.
    /// </summary>
    public Sprite[] cardsprites;

    public enum Type
    {
        cardready,
        card
    }
    public Type type;

    private void Start()
    {
        cardsprites = new Sprite[2];
        cardsprites[0]= Resources.Load<Sprite>("Sprite/EmptyCard");
        cardsprites[1] = Resources.Load<Sprite>("Sprite/Card2");
        if (type==Type.cardready)
        {
            cardReadys = new CardReady[transform.childCount];
            cardReadysImages = new Image[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                // Each CardReady is told its own child index, so it matches the numbering
                // NowSelectedCard uses.
                transform.GetChild(i).gameObject.GetComponent<CardReady>().JoyStickNum = i;
                cardReadys[i] = transform.GetChild(i).gameObject.GetComponent<CardReady>();
                cardReadysImages[i] = transform.GetChild(i).gameObject.GetComponent<Image>();
            }
        }
        if (type== Type.card)
        {
            // Entries stay null until StartWhenTypeIsCard fills them; the null check in Update
            // skips them meanwhile.
            cardReadysImages = new Image[CardManager.instance.MaxCardAmount];
            
            cards = new Card[CardManager.instance.MaxCardAmount];

        }
    }

    private void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (cardReadysImages[i] == null)
            {
                continue;
            }
            if (i!= NowSelectedCard)
            {
                cardReadysImages[i].sprite = cardsprites[0];
            }
            // The highlight sprite only shows while InputCenter considers a controller connected,
            // so mouse users see every slot plain.
            if (i == NowSelectedCard)
            {
                if (InputCenter.instance.ConnectJoyStick)
                {
                    cardReadysImages[i].sprite = cardsprites[1];

                }
                else
                {
                    cardReadysImages[i].sprite = cardsprites[0];
                }
            }
        }

        if (!counterInvoked&& CameraMove.instance.SelectOn&&type==Type.cardready)
        {
            counterInvoked = true;

            // Counter runs 0.1 s after SelectOn first turns true and counts the children active at
            // that moment.
            Invoke("Counter", 0.1f);
        }
        if (!cardStartInvoked &&  CameraMove.instance.IsStart && type == Type.card)
        {
            Invoke("StartWhenTypeIsCard", 0.1f);

            cardStartInvoked = true;

        }

        if (!joystickHeld)
        {
            if (type == Type.cardready)
            {
                if (InputCenter.instance.JoystickLeft)
                {
                    NowSelectedCard--;
                }
                if (InputCenter.instance.JoystickRight)
                {
                    NowSelectedCard++;
                }
                if (InputCenter.instance.JoystickUp)
                {
                    // Up and Down move by 8, treating the slots as rows of 8. For example, index
                    // 10 plus Down gives 18, which the clamp then lowers if it is not below
                    // ActiveChildCount.
                    NowSelectedCard -= 8;
                }
                if (InputCenter.instance.JoystickDown)
                {
                    NowSelectedCard += 8 ;
                }

            }

            if (type == Type.card)
            {
                if (InputCenter.instance.JoystickLeft)
                {

                    NowSelectedCard-- ;
                }
                if (InputCenter.instance.JoystickRight)
                {
                    NowSelectedCard++ ;
                }
            }


            // This is set on every pass; the release check below clears it in the same frame when
            // nothing is pressed, so it only stays true while a direction is held.
            joystickHeld = true;
        }

        if (!InputCenter.instance.JoystickLeft&&!InputCenter.instance.JoystickRight&&!InputCenter.instance.JoystickUp&&!InputCenter.instance.JoystickDown)
        {
            joystickHeld = false;
        }

        if (NowSelectedCard<0)
        {
            NowSelectedCard = 0;
        }

        // Example: with ActiveChildCount 5, a selection of 7 becomes 4.
        if (NowSelectedCard >= ActiveChildCount)
        {
            NowSelectedCard = ActiveChildCount-1;
        }





        if (type==Type.cardready)
        {

            // JoyStickA is a one-frame press flag, so each press calls PointerDown once.
            if (InputCenter.instance.JoyStickA && ActiveChildCount > 0)
            {
                cardReadys[NowSelectedCard].PointerDown();
            }
        }

    }

    void StartWhenTypeIsCard()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            cards[i] = transform.GetChild(i).gameObject.GetComponent<Card>();

            cardReadysImages[i] = transform.GetChild(i).gameObject.GetComponent<Image>();
        }
        // Card mode counts every child, whether it is active or not.
        ActiveChildCount = transform.childCount;
    }

    /// <summary>
    /// Adds the number of active children to the current value of ActiveChildCount.
    /// </summary>
    void Counter()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                ActiveChildCount += 1;
            }
        }
    }
}
