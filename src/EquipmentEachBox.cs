/*
 * One cell of a law: its element, position within the law, outgoing arrows and effect;
 * GetEffectDes gives the text shown for an effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 法则的一个格子：元素、在法则内的位置、流向箭头、效果
/// </summary>
[System.Serializable]
public class EquipmentEachBox
{
    public BoxType boxType;
    //在法则内的坐标，y 向上
    public Vector2Int pointVec2;
    //灵气从这里流向的方向（8 方向之一，y 向上：Vector2Int.down 为向下）
    public List<Vector2Int> fingerVec2s = new List<Vector2Int>();
    //灵气从这里离开法则
    public bool isEnd;
    public EquipmentEffectType effectType;

    /// <summary>
    /// The element matters only for Change; None gives an empty string.
    /// </summary>
    public static string GetEffectDes(EquipmentEffectType type, BoxType boxType)
    {
        switch (type)
        {
            case EquipmentEffectType.Change:
                return "转化：流经此处的灵气转化为" + GlobleHelper.GetTalentStr((int)boxType) + "属性";
            case EquipmentEffectType.Split:
                return "分裂：流经此处的灵气一分为二，沿两个方向流出";
            case EquipmentEffectType.Absorb:
                return "吸收：吸收流经此处的灵气，获得双倍经验";
        }
        return "";
    }
}
