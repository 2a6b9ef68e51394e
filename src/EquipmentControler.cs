/*
 * Keeps the laws placed on the law grid and in the bag, places dragged laws after bounds and
 * overlap checks, and sends a new block through the grid. CreatBox builds a cell map from the
 * placed laws, then Fall moves the block step by step, applying cell effects and recursing for
 * split copies, until it lands on the board in PlayerDateConfig.currData or is lost.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家的法则格（wx*wy，对准棋盘 7 列）与背包（bagwx*bagwy）
/// 坐标：格子 (x,y)，x 向右，y 向上（第 0 行在最下面，与 EquipmentPanel 一致）；
/// 法则格子位置 = 法则的 point + 格子的 pointVec2；箭头同样 y 向上，Vector2Int.down 即向下流
/// </summary>
[System.Serializable]
public class EquipmentControler
{
    public static int wx = 7;
    public static int wy = 3;
    public static int bagwx = 7;
    public static int bagwy = 2;
    //最多走的步数，超过算流失
    const int MAXSTEP = 42;
    //一次最多分裂的次数
    const int MAXSPLIT = 8;

    public List<Equipment> equipments = new List<Equipment>();
    public List<Equipment> bagEquipments = new List<Equipment>();

    /// <summary>
    /// 把法则的 (0,0) 放到 point：全在区域内且不压住别的法则才放得下
    /// </summary>
    public bool DragIn(Vector2Int point, Equipment equip, bool isbag)
    {
        int w = isbag ? bagwx : wx;
        int h = isbag ? bagwy : wy;
        List<Equipment> target = isbag ? bagEquipments : equipments;
        // Every cell is tested; the first one out of bounds or on another law's cell fails the
        // drop and leaves the law where it was.
        foreach (var box in equip.list)
        {
            Vector2Int p = point + box.pointVec2;
            if (p.x < 0 || p.y < 0 || p.x >= w || p.y >= h)
            {
                return false;
            }
            foreach (var other in target)
            {
                // The law being moved is skipped, so it may land partly on its own old cells.
                if (other == equip)
                {
                    continue;
                }
                foreach (var ob in other.list)
                {
                    if (other.point + ob.pointVec2 == p)
                    {
                        return false;
                    }
                }
            }
        }
        // Taking it off both lists first means a law moved between grid and bag is never in both.
        RemoveEquip(equip);
        equip.point = point;
        target.Add(equip);
        return true;
    }

    /// <summary>
    /// 0 格子所在法则在法则格上，1 在背包里，-1 都不在
    /// </summary>
    public int CheckEachBox(EquipmentEachBox box)
    {
        // Lookup is by reference, grid first.
        if (equipments.Exists(e => e.list.Contains(box)))
        {
            return 0;
        }
        return bagEquipments.Exists(e => e.list.Contains(box)) ? 1 : -1;
    }

    public void RemoveEquip(Equipment equip)
    {
        equipments.Remove(equip);
        bagEquipments.Remove(equip);
    }

    /// <summary>
    /// 新方块从 (x, wy-1) 进入法则格，每步下落一格。元素方块经过法则格子时：
    /// 转化改变属性，分裂沿每支箭头各发出一个副本（原方块放入 splits），吸收则停下（放入 losts），
    /// 之后沿格子的箭头继续。从底部流出的方块落在那一列的下一个空行，加入棋盘并返回；
    /// 被吸收、从两侧或顶部流出、步数超限或落点那列已满的放入 losts。
    /// </summary>
    public List<BoxEntity> CreatBox(BoxEntity box, int x, List<BoxEntity> splits, List<BoxEntity> losts)
    {
        // Rebuilt on each call; cells outside the grid are dropped, and a later law overwrites an
        // earlier one on a shared cell.
        EquipmentEachBox[,] map = new EquipmentEachBox[wx, wy];
        foreach (var e in equipments)
        {
            foreach (var b in e.list)
            {
                Vector2Int p = e.point + b.pointVec2;
                if (p.x >= 0 && p.y >= 0 && p.x < wx && p.y < wy)
                {
                    map[p.x, p.y] = b;
                }
            }
        }
        List<BoxEntity> lands = new List<BoxEntity>();
        // The block enters at the top row of column x.
        Fall(box, new Vector2Int(x, wy - 1), map, lands, splits, losts);
        return lands;
    }

    void Fall(BoxEntity box, Vector2Int p, EquipmentEachBox[,] map, List<BoxEntity> lands, List<BoxEntity> splits, List<BoxEntity> losts)
    {
        // Only Wood..Water blocks react to law cells; any other type drops straight down through
        // the grid.
        bool element = box.type > BoxType.Null && box.type < BoxType.TreeColorEnd;
        while (true)
        {
            // Leaving through the bottom within the grid's width lands the block in that board
            // column.
            if (p.y < 0 && p.x >= 0 && p.x < wx)
            {
                //从底部流出：落到棋盘这一列
                int row = PlayerDateConfig.currData.GetBoxCount(p.x);
                // A column already holding BoxMapManager.wy blocks is full, so the block is lost.
                if (row >= BoxMapManager.wy)
                {
                    losts.Add(box);
                    return;
                }
                box.SetPoint(p.x, row);
                // The landed block is written into the board data here, and also returned to the
                // caller.
                PlayerDateConfig.currData.boxList.Add(box);
                lands.Add(box);
                return;
            }
            // Reached for exits through the sides or top, or below the grid outside its width, and
            // once the step limit is hit.
            if (p.x < 0 || p.y < 0 || p.x >= wx || p.y >= wy || box.crossPoints.Count >= MAXSTEP)
            {
                losts.Add(box);
                return;
            }
            EquipmentEachBox cell = element ? map[p.x, p.y] : null;
            // Conversion happens before the step is recorded, so crossType holds the type the
            // block has after this cell.
            if (cell != null && cell.effectType == EquipmentEffectType.Change)
            {
                box.type = cell.boxType;
            }
            box.crossPoints.Add(p);
            box.crossType.Add(box.type);
            if (cell == null)
            {
                // An empty cell lets the block fall one row.
                p += Vector2Int.down;
                continue;
            }
            if (cell.effectType == EquipmentEffectType.Absorb)
            {
                box.isAbsorb = true;
                losts.Add(box);
                return;
            }
            // A split needs a second arrow and room under MAXSPLIT; otherwise the block follows
            // its first arrow like a plain cell.
            if (cell.effectType == EquipmentEffectType.Split && cell.fingerVec2s.Count > 1 && splits.Count < MAXSPLIT)
            {
                // The original stops here; each arrow gets a payload-less copy with the trail so
                // far, starting one step along that arrow, e.g. a split at (3,2) with arrows down
                // and (1,-1) starts copies at (3,1) and (4,1).
                splits.Add(box);
                foreach (var d in cell.fingerVec2s)
                {
                    BoxEntity copy = new BoxEntity(box.type, null);
                    copy.crossPoints.AddRange(box.crossPoints);
                    copy.crossType.AddRange(box.crossType);
                    // The index of the split cell in the inherited trail.
                    copy.startCrossStep = box.crossPoints.Count - 1;
                    Fall(copy, p + d, map, lands, splits, losts);
                }
                return;
            }
            // Other cells send the block along their first arrow.
            p += cell.fingerVec2s[0];
        }
    }
}
