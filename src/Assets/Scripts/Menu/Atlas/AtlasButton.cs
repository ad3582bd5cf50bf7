/*
 * Passes its slot index num to the plant or monster atlas singleton.
 */
using UnityEngine;

public class AtlasButton : MonoBehaviour
{
    public int num;

    public void ButtonDown()
    {
        AtlasPlant.instance.changePlant(num);
    }

    public void ButtonDownMonster()
    {
        AtlasMonster.instance.changeMonster(num);
    }
}
