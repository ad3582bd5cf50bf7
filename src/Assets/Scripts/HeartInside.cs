/*
 * Draws one small health icon from Player_Steve.Health using HeartManager's sprites, where icon n
 * covers health 2n+1 and 2n+2. Example: H0 shows Full at 2 or more, Half at 1 and Nullsprite at 0
 * or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartInside : MonoBehaviour
{
    [HideInInspector]public Image thisimage;
    public Heart heart;
    public enum Heart
    {
        H0 = 0,
        H1 = 1,
        H2 = 2,
        H3 = 3,
        H4 = 4,
        H5 = 5,
        H6 = 6,
        H7 = 7,
        H8 = 8,
        H9 = 9
    }
    private void Start()
    {
        thisimage = GetComponent<Image>();
    }
    void Update()
    {
        if(Player_Steve.Instance.Health>=2*((int)heart+1))
        {
            thisimage.sprite = HeartManager.instance.Full;
        }
        if(Player_Steve.Instance.Health == 2*((int)heart+1)-1)
        {
            thisimage.sprite =HeartManager.instance.Half ;
        }
        if(Player_Steve.Instance.Health <= 2*((int)heart+1)-2)
        {
            thisimage.sprite =HeartManager.instance.Nullsprite ;
        }
    }
}
