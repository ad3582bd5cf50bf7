/*
 * Holds one monster's atlas text as plain strings, plus the integer AppearWhen.
 */
using UnityEngine;

//怪物图鉴数据（name为资源名）
public class MonsterData : ScriptableObject
{
    public string type;
    public string description;
    public string introduction;
    public string health;
    public string ATK;
    public string ATKattribute;
    public string MoveSpeedType;
    public string Anti;
    public int AppearWhen;
}
