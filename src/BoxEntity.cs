/*
 * A board block: its type and cell, one payload object chosen by type, and the trail of law-grid
 * cells it crossed with its type at each step; Exe reports an enemy whose HP has run out.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// 棋盘上的一个方块：类型、位置、携带物，以及落下时经过法则格的路径
/// </summary>
[System.Serializable]
public class BoxEntity
{
    public BoxType type;
    /// <summary>
    /// Board column and row, written by SetPoint when the block lands.
    /// </summary>
    public int x;
    public int y;
    //携带物按类型读取：Elixir / Equipment / Place / Enemy
    public Elixir elixir;
    public Equipment equipment;
    public PlaceEntity place;
    public EnemyEntity enemy;
    //经过法则格的每一步：格子与当时的属性
    public List<BoxType> crossType = new List<BoxType>();
    public List<Vector2Int> crossPoints = new List<Vector2Int>();
    //分裂出的副本从第几步开始
    public int startCrossStep;
    /// <summary>
    /// Set when a law cell absorbs the block on its way down.
    /// </summary>
    public bool isAbsorb;

    public BoxEntity()
    {
    }

    /// <summary>
    /// The payload is cast to each of the four payload types, so only the matching field gets a
    /// value and a null payload leaves all four null.
    /// </summary>
    public BoxEntity(BoxType type, object payload)
    {
        this.type = type;
        elixir = payload as Elixir;
        equipment = payload as Equipment;
        place = payload as PlaceEntity;
        enemy = payload as EnemyEntity;
    }

    public void SetPoint(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// 每天执行：敌人血量归零则通知死亡
    /// </summary>
    public void Exe()
    {
        if (type == BoxType.Enemy && enemy.hp <= 0)
        {
            // The enemy object itself is the event's argument.
            EventManager.Instance.DispatchEvent(EventID.EnemyDie, enemy);
        }
    }
}
