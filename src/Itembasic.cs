/// <summary>
/// 物品基类：名字与稀有度（0 灰 .. 6 红）
/// </summary>
[System.Serializable]
public class Itembasic
{
    public string name;
    public int rare;

    //稀有度前缀
    protected static readonly string[] rareStrs = { "凡", "灵", "玄", "地", "天", "圣", "神" };
}
