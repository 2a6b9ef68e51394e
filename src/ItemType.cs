// 配方产物类型
public enum ItemType
{
    ELIXIR,
    EQUIPMENT,
}
