using System.Collections.Generic;

// 配方：产物类型、名字、所需方块与数量
[System.Serializable]
public class Recipe
{
    public ItemType type;
    public string name;
    public List<int> needBoxIds = new List<int>();
    public List<int> needCounts = new List<int>();
}
