/// <summary>
/// 方块类型：1..5 为五行元素，也是天赋 id
/// </summary>
public enum BoxType
{
    Null = 0,
    Wood,
    Fire,
    Earth,
    Metal,
    Water,
    TreeColorEnd = 6,
    Elixir,
    Equipment,
    Place,
    Enemy,
    Becharge,
    AD,
}
