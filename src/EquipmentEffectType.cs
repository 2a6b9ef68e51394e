// 法则格子的效果
public enum EquipmentEffectType
{
    None = 0,
    Change,
    Split,
    Absorb,
}
