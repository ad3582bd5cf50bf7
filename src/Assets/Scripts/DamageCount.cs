/*
 * Holds one Damage value for the object, set in the Inspector.
 */
using UnityEngine;

public class DamageCount : MonoBehaviour
{
    public int Damage;
}
