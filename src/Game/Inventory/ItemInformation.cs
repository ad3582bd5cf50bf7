/*
 * A serializable item record. ShallowClone copies it field by field, so the copy shares the Sprite
 * reference but its amounts and durability change independently.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ItemInformation :ICloneable
{
    public int ItemID;
    public int ItemAmount;
    public int MaxAmount = 64;
    public int ItemDurable = 1;
    public int ItemMaxDurable = 1;
    public Sprite sprite;
    public string ItemName;
    [Multiline(10)]
    public string ItemDescription;
    public int ItemValue;
    
    
    public object Clone()
    {
        return this.MemberwiseClone();
    }

    public ItemInformation ShallowClone()
    {
        return Clone() as ItemInformation;
    }
}
