/*
 * A law item: a random chain of cells of one element, each cell holding an arrow to the next and
 * the last one pointing out of the law, with effects rolled onto random cells. Coordinates are
 * shifted so the lowest-left cell sits at (0,0), and arrows keep the y-up convention of the grid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 法则：由相连的格子组成，放在法则格上改变落下灵气的流向与属性
/// </summary>
[System.Serializable]
public class Equipment : Itembasic
{
    public List<EquipmentEachBox> list = new List<EquipmentEachBox>();
    //格子 (0,0) 在法则格或背包里的位置
    public Vector2Int point;

    /// <summary>
    /// The walk never moves up, and the y &gt;= -1 test keeps the chain within rows 0 and -1.
    /// </summary>
    static readonly Vector2Int[] walkDirs = { Vector2Int.left, Vector2Int.right, Vector2Int.down };
    /// <summary>
    /// The first three entries point downward; GetOutDir tries them first, then left, right,
    /// up-left, up, up-right.
    /// </summary>
    static readonly Vector2Int[] outDirs = { Vector2Int.down, new Vector2Int(-1, -1), new Vector2Int(1, -1), Vector2Int.left, Vector2Int.right, new Vector2Int(-1, 1), Vector2Int.up, Vector2Int.one };

    public Equipment()
    {
    }

    /// <summary>
    /// 随机生成：一条最多两行高的格子路径（能放进背包），箭头顺着路径走，末格的箭头指出法则（优先向下）。
    /// 稀有度越高格子越多、效果越多；分裂格多一支指出法则的箭头。
    /// </summary>
    public Equipment(int rare)
    {
        this.rare = rare;
        int element = Random.Range(1, 6);
        // Cell count grows with rarity, e.g. rare 4 gives (4..6)/2 = 2..3, so 3 or 4 cells; rare 0
        // gives 1 or 2.
        int n = 1 + (rare + Random.Range(0, 3)) / 2;
        List<Vector2Int> path = new List<Vector2Int> { Vector2Int.zero };
        while (path.Count < n)
        {
            List<Vector2Int> free = new List<Vector2Int>();
            foreach (var d in walkDirs)
            {
                Vector2Int p = path[path.Count - 1] + d;
                if (p.y >= -1 && !path.Contains(p))
                {
                    free.Add(p);
                }
            }
            path.Add(free[Random.Range(0, free.Count)]);
        }
        int minx = 0, miny = 0;
        foreach (var p in path)
        {
            minx = Mathf.Min(minx, p.x);
            miny = Mathf.Min(miny, p.y);
        }
        for (int i = 0; i < path.Count; i++)
        {
            EquipmentEachBox box = new EquipmentEachBox();
            box.boxType = (BoxType)element;
            // Subtracting the minima makes every coordinate non-negative, e.g.
            // (0,0),(-1,0),(-1,-1) becomes (1,1),(0,1),(0,0).
            box.pointVec2 = new Vector2Int(path[i].x - minx, path[i].y - miny);
            box.isEnd = i == path.Count - 1;
            // Inner arrows are the offset to the next cell, which the shift leaves unchanged.
            box.fingerVec2s.Add(box.isEnd ? GetOutDir(path, path[i], Vector2Int.zero) : path[i + 1] - path[i]);
            list.Add(box);
        }
        //效果
        int effects = (rare + Random.Range(0, 2)) / 2;
        List<int> ids = new List<int>();
        for (int i = 0; i < list.Count; i++)
        {
            // Inserting each index at a random position builds a random order, so the effects land
            // on distinct cells.
            ids.Insert(Random.Range(0, ids.Count + 1), i);
        }
        for (int i = 0; i < effects; i++)
        {
            EquipmentEachBox box = list[ids[i]];
            // Weights 0,5,3,2 never pick None; Change, Split and Absorb come up 50%, 30% and 20%
            // of the time.
            box.effectType = (EquipmentEffectType)GlobleHelper.GetWeightRandValueID(new int[] { 0, 5, 3, 2 });
            if (box.effectType == EquipmentEffectType.Split)
            {
                // A split cell's second arrow leaves the law and differs from its first.
                box.fingerVec2s.Add(GetOutDir(path, path[ids[i]], box.fingerVec2s[0]));
            }
        }
        name = rareStrs[rare] + GlobleHelper.GetTalentStr(element) + "法则";
    }

    /// <summary>
    /// 指出法则的方向（不是 except）：先在向下的三个方向里随机挑，再试其余方向
    /// </summary>
    static Vector2Int GetOutDir(List<Vector2Int> path, Vector2Int from, Vector2Int except)
    {
        // The three downward directions are tried starting at a random one; the first direction
        // that misses every chain cell and is not except is returned.
        int first = Random.Range(0, 3);
        for (int i = 0; ; i++)
        {
            Vector2Int d = outDirs[i < 3 ? (first + i) % 3 : i];
            if (!path.Contains(from + d) && d != except)
            {
                return d;
            }
        }
    }
}
