using UnityEngine;

// 敌人数据（只有数据，目前没有代码会生成敌人）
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
