/// <summary>
/// 配方产物类型
/// </summary>
public enum ItemType
{
    ELIXIR,
    EQUIPMENT,
}
