/*
 * A region: an element id and name, a quality level, weights for drawing block types, and the
 * elixirs and laws left to find. InitPlaceEntity rolls all of these from a level, GetBoxId draws a
 * block type from the weights, and GetItemEntity hands out the items.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地区：出产方块的权重、灵草与法则
/// </summary>
[System.Serializable]
public class PlaceEntity
{
    //地区 id 1..5，与元素对应，该元素出现得更多
    static readonly string[] placeNames = { "", "青木林", "赤焰谷", "厚土原", "金锋岭", "碧水泽" };

    public int placeID;
    public string placeName;
    //地区品质 0..6
    public int goodPlaceLevel;
    //无属性与五行的权重
    public int[] boxwidgets = new int[6];
    public List<Elixir> elixirList = new List<Elixir>();
    public List<Equipment> equipList = new List<Equipment>();

    //剩余物品数
    public int treasureCount
    {
        get
        {
            return elixirList.Count + equipList.Count;
        }
    }

    public void InitPlaceEntity(int level)
    {
        placeID = Random.Range(1, placeNames.Length);
        placeName = placeNames[placeID];
        // Quality centres on half the level, e.g. level 7 gives centre 3.
        goodPlaceLevel = RandLevel(level / 2);
        // The neutral weight is 10..19 minus 3 per quality level, floored at 0, so at quality 6 it
        // is only 0 or 1.
        boxwidgets[0] = Mathf.Max(0, Random.Range(0, 10) + 10 - goodPlaceLevel * 3);
        for (int i = 1; i < 6; i++)
        {
            boxwidgets[i] = Random.Range(2, 21);
        }
        // The region's own element gets +10, bringing its weight to 12..30.
        boxwidgets[placeID] += 10;
        // Each kind gets 1 to 2+quality items, their rarity centred on the quality.
        int c = Random.Range(1, 3 + goodPlaceLevel);
        for (int i = 0; i < c; i++)
        {
            elixirList.Add(new Elixir(RandLevel(goodPlaceLevel)));
        }
        c = Random.Range(1, 3 + goodPlaceLevel);
        for (int i = 0; i < c; i++)
        {
            equipList.Add(new Equipment(RandLevel(goodPlaceLevel)));
        }
    }

    public BoxType GetBoxId()
    {
        // Weight index 0 maps to BoxType.Null and 1..5 to the elements.
        return (BoxType)GlobleHelper.GetWeightRandValueID(boxwidgets);
    }

    /// <summary>
    /// 随机取一件剩下的物品，keep 为 false 时从地区拿走；没有了返回 null
    /// </summary>
    public Itembasic GetItemEntity(bool keep)
    {
        if (treasureCount == 0)
        {
            return null;
        }
        int i = Random.Range(0, treasureCount);
        // One index runs over elixirs and then laws, so every remaining item is equally likely.
        Itembasic item = i < elixirList.Count ? elixirList[i] : equipList[i - elixirList.Count];
        if (!keep)
        {
            // Only the list that holds the item changes; the other cast is null and matches
            // nothing.
            elixirList.Remove(item as Elixir);
            equipList.Remove(item as Equipment);
        }
        return item;
    }

    /// <summary>
    /// 0..6 之间随机，越靠近 center 越容易出（权重 64,16,4,1...）
    /// </summary>
    static int RandLevel(int center)
    {
        int[] w = new int[7];
        for (int i = 0; i < 7; i++)
        {
            // Weight is 2^(6-2*distance), at least 1; centre 3 gives 1,4,16,64,16,4,1, and the
            // centre is clamped to 0..6 first.
            w[i] = 1 << Mathf.Max(0, 6 - 2 * Mathf.Abs(i - Mathf.Clamp(center, 0, 6)));
        }
        return GlobleHelper.GetWeightRandValueID(w);
    }
}
