/*
 * Exposes the sun count and day flag through a static Instance.
 */
using UnityEngine;

public class SunManager : MonoBehaviour
{
    public static SunManager Instance;

    public int SunCount;//阳光数
    public bool IsDay;//是否白天

    void Awake()
    {
        Instance = this;
    }
}
