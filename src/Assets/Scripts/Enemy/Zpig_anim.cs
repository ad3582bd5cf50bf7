/*
 * Forwards an Attack call made on this object to the assigned Enemy_Zombiepig.
 */
using UnityEngine;

public class Zpig_anim : MonoBehaviour
{
    public Enemy_Zombiepig pig;

    public void Attack()
    {
        pig.Attack();
    }
}
