/*
 * Holds, through a static Instance, whether the shovel is picked up.
 */
using UnityEngine;

public class Shovel : MonoBehaviour
{
    public static Shovel Instance;

    public bool IsSelected;//是否拿起了铲子

    void Awake()
    {
        Instance = this;
    }
}
