using UnityEngine;

//标记：只有带这个脚本的植物能种在灵魂沙上
public class SoulSand_Shooter : MonoBehaviour
{
}
