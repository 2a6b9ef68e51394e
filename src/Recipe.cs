/*
 * Serializable recipe: the product's item type, its name, and lists of needed box ids and counts.
 */
using System.Collections.Generic;

/// <summary>
/// 配方：产物类型、名字、所需方块与数量
/// </summary>
[System.Serializable]
public class Recipe
{
    public ItemType type;
    public string name;
    public List<int> needBoxIds = new List<int>();
    public List<int> needCounts = new List<int>();
}
