/*
 * Plain enemy data: name, current and maximum HP, attack, two colors.
 */
using UnityEngine;

/// <summary>
/// 敌人：名字、血量与攻击，以及名字渐变的上下两色
/// </summary>
[System.Serializable]
public class EnemyEntity
{
    public string name;
    public int hp;
    public int maxHp;
    public int attack;
    public Color levelTopColor;
    public Color levelDownColor;
}
