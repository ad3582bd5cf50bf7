/*
 * Animates one big heart from HeartManager's state, showing the Hit sprite while HurtShake or
 * IsHeal is set. While the player is hurt or below 6 health, it sets the animator's IsShake value
 * to 1 for Up hearts and 0 for Down hearts; otherwise it sets 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class Heart : MonoBehaviour
{
    public Sprite Normal;
    public Sprite Hit;


    [HideInInspector] public Image thisimage;
    [HideInInspector] public bool IsShake;
    private Animator thisanimator;
    public UporDown upor;

    public enum UporDown
    {
        Up,
        Down,
    }

    void Start()
    {
        IsShake = true;
        thisimage = GetComponent<Image>();
        thisanimator = GetComponent<Animator>();
        // Random.Range with int bounds excludes the upper bound, so the starting value is 0 or 1.
        thisanimator.SetInteger("IsShake", Random.Range(0, 2));
    }

    void Update()
    {
        if (HeartManager.instance.HurtShake|| HeartManager.instance.IsHeal)
        {
            thisimage.sprite = Hit;
        }
        else
        {
            thisimage.sprite = Normal;
        }

        switch (upor)
        {
            case UporDown.Up:
                if (HeartManager.instance.HurtShake || Player_Steve.Instance.Health<6)
                {
                    thisanimator.SetInteger("IsShake",1);
                }
                else
                {
                    thisanimator.SetInteger("IsShake",2);
                }
                break;
            case UporDown.Down:
                if (HeartManager.instance.HurtShake || Player_Steve.Instance.Health<6)
                {
                    thisanimator.SetInteger("IsShake",0);
                }
                else
                {
                    thisanimator.SetInteger("IsShake",2);
                }
                break;
        }
    }
}
