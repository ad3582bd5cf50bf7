/*
 * Holds the shared heart sprites and the short hurt and heal flags that Heart and HeartInside read
 * each frame. Full and Half switch to the wither sprites while the player has the wither effect.
 */
using UnityEngine;

public class HeartManager : MonoBehaviour
{
    public static HeartManager instance;
    [HideInInspector] public Player_Steve player;
    [HideInInspector] public float HurtTimer;
    [HideInInspector] public bool HurtShake;
    [HideInInspector] public bool IsHeal;
    [HideInInspector] public float HealTimer;


    public Sprite Full;
    public Sprite Half;
    public Sprite Nullsprite;
    public Sprite[] Normalheart;
    public Sprite[] Witherheart;
    void Start()
    {
        // instance is set in Start, so it is ready only after this Start has run.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Steve>();
        instance = this;
        GotHeartSprite();
    }

    void GotHeartSprite()
    {
        Normalheart = new Sprite[2];
        Witherheart = new Sprite[2];
        
        Normalheart[0] = Resources.Load<Sprite>("Sprite/HeartSprite/Heart1");
        Normalheart[1] = Resources.Load<Sprite>("Sprite/HeartSprite/Heart2");
        Witherheart[0] = Resources.Load<Sprite>("Sprite/HeartSprite/Heart3");
        Witherheart[1] = Resources.Load<Sprite>("Sprite/HeartSprite/Heart4");
    }
    void Update()
    {

        if (Player_Steve.Instance.IsWitherEffected)
        {
            Full = Witherheart[0];
            Half = Witherheart[1];
        }
        else
        {
            Full = Normalheart[0];
            Half = Normalheart[1];
        }
        
        // These timers are only decreased here. Each flag stays on only while its timer is above 1
        // second, so a timer set to 1.5 gives about half a second of effect.
        if (HurtTimer > 0)
        {
            HurtTimer = HurtTimer - Time.deltaTime;
        }
        if (HurtTimer > 1f)
        {
            HurtShake = true;
        }
        else
        {
            HurtShake = false;
        }

        if (HealTimer > 0)
        {
            HealTimer = HealTimer - Time.deltaTime;
        }
        if (HealTimer > 1f)
        {
            IsHeal = true;
        }
        else
        {
            IsHeal = false;
        }
    }
}
