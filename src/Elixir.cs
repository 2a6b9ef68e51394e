/*
 * An elixir item: a level and a set of distinct elements (talent ids 1..5), each with the amount
 * it raises, all scaled by rarity; its name is the rarity prefix plus the herb of the first
 * element.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 灵草：吸收后提升对应元素认知（天赋）
/// </summary>
[System.Serializable]
public class Elixir : Itembasic
{
    static readonly string[] herbNames = { "", "青灵草", "赤炎花", "黄精芝", "金线莲", "冰心兰" };

    public int level;
    public List<int> talentIds = new List<int>();
    public List<int> addCounts = new List<int>();

    public Elixir()
    {
    }

    /// <summary>
    /// 按稀有度随机生成：稀有度越高，提升的元素越多、数值越大
    /// </summary>
    public Elixir(int rare)
    {
        this.rare = rare;
        level = 1 + rare / 2;
        // The upper bound is exclusive, so rare 3 gives 1 or 2 elements and rare 6 gives 1 to 3,
        // never more than the five ids available.
        int count = Random.Range(1, 2 + rare / 3);
        while (talentIds.Count < count)
        {
            int id = Random.Range(1, 6);
            if (!talentIds.Contains(id))
            {
                talentIds.Add(id);
                // The amount lies in 1+rare .. 2+2*rare, e.g. 4..8 at rare 3.
                addCounts.Add(Random.Range(1 + rare, 3 + rare * 2));
            }
        }
        name = rareStrs[rare] + "品" + herbNames[talentIds[0]];
    }
}
