/// <summary>
/// 法则格子的效果
/// </summary>
public enum EquipmentEffectType
{
    None = 0,
    Change,
    Split,
    Absorb,
}
