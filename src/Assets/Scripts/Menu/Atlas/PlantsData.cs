/*
 * ScriptableObject asset whose fields hold one entry of plant data: its text values all as
 * strings, a card sprite, the AppearLevel number and the AwakeWithNoCd flag.
 */
using UnityEngine;

//植物图鉴数据（name为资源名）
public class PlantsData : ScriptableObject
{
    public string type;
    public string function;
    public string Introduction;
    public string Health;
    public string Consume;
    public string CD;
    public string Attack;
    public string Range;
    public string anti;
    public string Time;
    public string GrowCD;
    public Sprite CardSprite;
    public int AppearLevel;
    public bool AwakeWithNoCd;
}
