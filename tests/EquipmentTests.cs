// Laws: the new-piece panel, dragging onto the grid or bag, discarding, effect info, and how laws bend falling tiles.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EquipmentTests : GameTest
{
    const string Equip = Map + "EquipmentPanel/";
    static readonly Vector2Int Down = Vector2Int.down;

    /// <summary>
    /// Finds the on-screen cell whose info is the piece's cell at local point (x, y). Both First
    /// calls throw if the piece has no such cell or no UI object shows it, so the piece must be
    /// displayed first.
    /// </summary>
    static GameObject CellOf(Equipment e, int x, int y)
    {
        return Object.FindObjectsOfType<EquipmentEachBoxUIObj>().First(c => c.info == e.list.First(b => b.pointVec2 == new Vector2Int(x, y))).gameObject;
    }

    [Fact]
    public void LawTileOffersAPieceToDragOntoTheGridOrBagOrDiscard()
    {
        // Three law tiles on row 0: a two-cell piece whose second cell is a Change cell, a
        // one-cell Absorb piece, and a plain one-cell piece.
        OpenBoard(d => d.boxList.AddRange(new[] {
            Tile(BoxType.Equipment, 0, 0, Piece(0, 0, Cell(0, 0), Cell(1, 0, EquipmentEffectType.Change, BoxType.Water))),
            Tile(BoxType.Equipment, 1, 0, Piece(0, 0, Cell(0, 0, EquipmentEffectType.Absorb))),
            Tile(BoxType.Equipment, 2, 0, Piece(0, 0, Cell(0, 0))) }));
        Assert.Equal("Bolt-Icon", At(0, 0).ysSpr.spriteName);
        // The pieces are kept before any tap because placing a piece removes its tile, after which
        // At(0, 0) returns null.
        Equipment a = At(0, 0).info.equipment, b = At(1, 0).info.equipment;
        Click(At(0, 0).gameObject);
        Assert.True(Shown(Equip + "newEquip"));
        Assert.True(Shown(Equip + "newEquip/guide"));
        Assert.Equal(0f, Find(Equip + "bag").transform.localPosition.x);
        // This drop is refused: the bag stays empty and the piece goes back to local zero in the
        // new-piece panel.
        Drag(CellOf(a, 0, 0), Find(Equip + "bag/empties/cell60"));
        Assert.Empty(Player.equipmentControler.bagEquipments);
        Assert.Equal(Vector3.zero, CellOf(a, 0, 0).transform.parent.localPosition);
        // Grid placement is shown by reparenting to equips/grid at 103 units per column and 105
        // per row, so point (2, 0) gives (206, 0).
        Drag(CellOf(a, 0, 0), Find(Equip + "equips/empties/cell20"));
        Assert.Equal(new Vector2Int(2, 0), Player.equipmentControler.equipments.Single().point);
        Transform piece = CellOf(a, 0, 0).transform.parent;
        Assert.Equal(Find(Equip + "equips/grid").transform, piece.parent);
        Assert.Equal(new Vector3(206, 0), piece.localPosition);
        // Placing the piece uses up the tile: the new-piece panel closes and the board cell is
        // empty.
        Assert.False(Shown(Equip + "newEquip"));
        Assert.Null(At(0, 0));

        Click(At(1, 0).gameObject);
        Assert.False(Shown(Equip + "newEquip/guide"));
        // A drop with no target returns the piece to where it started.
        Drag(CellOf(b, 0, 0), null);
        Assert.Equal(Vector3.zero, CellOf(b, 0, 0).transform.parent.localPosition);
        // A drop onto a cell of an already placed piece is refused, so the first piece keeps point
        // (2, 0).
        Drag(CellOf(b, 0, 0), CellOf(a, 1, 0));
        Assert.Equal(new Vector2Int(2, 0), Player.equipmentControler.equipments.Single().point);
        Assert.Equal(Vector3.zero, CellOf(b, 0, 0).transform.parent.localPosition);
        Drag(CellOf(b, 0, 0), Find(Equip + "bag/empties/cell31"));
        Assert.Equal(new Vector2Int(3, 1), Player.equipmentControler.bagEquipments.Single().point);
        // The bag uses the same spacing: point (3, 1) gives 3 × 103 = 309 and 1 × 105 = 105.
        Assert.Equal(new Vector3(309, 105), CellOf(b, 0, 0).transform.parent.localPosition);
        Click(Equip + "bagBtn");
        // Discarding a placed piece removes it from the equipment list and deactivates its UI
        // piece rather than destroying it.
        Drag(CellOf(a, 1, 0), Find(Equip + "bag/discard"));
        Assert.Empty(Player.equipmentControler.equipments);
        Assert.False(piece.gameObject.activeSelf);
        // Tapping a placed cell opens the effect panel with that cell's effect text and icon;
        // tapping the panel closes it.
        Click(CellOf(b, 0, 0));
        Assert.Equal("吸收：吸收流经此处的灵气，获得双倍经验", Text(Map + "EffectPanel/des"));
        Assert.Equal("Spell-Icon", Get<UISprite>(Map + "EffectPanel/icon").spriteName);
        Click(Map + "EffectPanel");
        Assert.False(Shown(Map + "EffectPanel"));

        // The destroy button throws the last piece away: the tile is gone and neither the bag nor
        // the grid gains anything.
        Click(At(2, 0).gameObject);
        Click(Equip + "newEquip/destoryBtn");
        Assert.False(Shown(Equip + "newEquip"));
        Assert.Empty(Board);
        Assert.Single(Player.equipmentControler.bagEquipments);
        Assert.Empty(Player.equipmentControler.equipments);
    }

    [Fact]
    public void LawsChangeSplitAndAbsorbFallingTiles()
    {
        // Two full-width laws: row 2 turns tiles into Water and sends them down, row 1 splits
        // Water down and diagonally toward the middle, right for x < 3 and left otherwise.
        OpenBoard(d =>
        {
            List<Equipment> laws = d.playerEntity.equipmentControler.equipments;
            laws.Add(Row(2, EquipmentEffectType.Change, BoxType.Water, x => new[] { Down }));
            laws.Add(Row(1, EquipmentEffectType.Split, BoxType.Water, x => new[] { Down, new Vector2Int(x < 3 ? 1 : -1, -1) }));
        });
        // Two rows of EquipmentControler.wx cells show 14 cells, so wx is 7 here.
        Assert.Equal(14, Find(Equip + "equips/grid").GetComponentsInChildren<EquipmentEachBoxUIObj>().Length);
        // One tap drops one tile. It becomes Water at row 2 and splits at row 1, so two Water
        // tiles land in neighbouring columns and no Wood is left.
        Click(Map + "tapArea", 3);
        BoxEntity[] water = Board.Where(b => b.type == BoxType.Water).ToArray();
        Assert.Equal(2, water.Length);
        Assert.Equal(1, System.Math.Abs(water[0].x - water[1].x));
        Assert.DoesNotContain(Board, b => b.type == BoxType.Wood);
        Assert.Equal(2, Tiles().Count(t => t.ysSpr.spriteName == "icon_ys5"));
        // The laws are replaced with an Absorb row. The next tile is absorbed and never lands, so
        // only the two earlier tiles are counted, and the experience label moves to 2/10.
        Player.equipmentControler.equipments = new List<Equipment> { Row(2, EquipmentEffectType.Absorb, BoxType.Wood, x => new[] { Down }) };
        Click(Map + "tapArea", 3);
        Assert.Equal(2, Board.Count(b => b.type <= BoxType.Water));
        Assert.Equal("2/10", Text(ExpLabel));
    }

    /// <summary>
    /// Drops a fresh tile of the given type into column x through the controller's laws and returns
    /// the tiles that land. Originals that split go into split; absorbed tiles and tiles that leave
    /// the area go into lost.
    /// </summary>
    static List<BoxEntity> Fall(EquipmentControler c, BoxType type, int x, out List<BoxEntity> split, out List<BoxEntity> lost)
    {
        split = new List<BoxEntity>();
        lost = new List<BoxEntity>();
        return c.CreatBox(new BoxEntity(type, null), x, split, lost);
    }

    /// <summary>
    /// Resets the current save data before building the controller, because CreatBox adds landed
    /// tiles to PlayerDateConfig.currData.boxList and the tests count that list.
    /// </summary>
    static EquipmentControler Laws(params Equipment[] laws)
    {
        PlayerDateConfig.currData.Init();
        EquipmentControler c = new EquipmentControler();
        c.equipments.AddRange(laws);
        return c;
    }

    /// <summary>
    /// Reads the flat list as x, y pairs: Path(3, 2, 4, 1) gives (3, 2), (4, 1).
    /// </summary>
    static Vector2Int[] Path(params int[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => new Vector2Int(xy[2 * i], xy[2 * i + 1])).ToArray();

    [Fact]
    public void ChangeTurnsOnlyElementTilesAndFollowsTheArrow()
    {
        EquipmentControler c = Laws(Piece(3, 2, Cell(0, 0, EquipmentEffectType.Change, BoxType.Fire, new Vector2Int(1, -1))));
        // The Wood tile in column 3 meets the Change cell at (3, 2), turns Fire, moves along (1,
        // -1) to (4, 1), then falls to (4, 0). Each of the three points records Fire.
        BoxEntity t = Fall(c, BoxType.Wood, 3, out _, out _).Single();
        Assert.Equal((BoxType.Fire, 4), (t.type, t.x));
        Assert.Equal(Path(3, 2, 4, 1, 4, 0), t.crossPoints);
        Assert.Equal(new[] { BoxType.Fire, BoxType.Fire, BoxType.Fire }, t.crossType);
        // An Elixir tile passes the same cell unchanged, so Change only affects element tiles.
        BoxEntity item = Fall(c, BoxType.Elixir, 3, out _, out _).Single();
        Assert.Equal((BoxType.Elixir, 3), (item.type, item.x));
        Assert.Equal(BoxType.Wood, Fall(c, BoxType.Wood, 2, out _, out _).Single().type);
        // Each of the three landed tiles was added to the current save's box list.
        Assert.Equal(3, PlayerDateConfig.currData.boxList.Count);
    }

    [Fact]
    public void SplitSendsACopyAlongEachArrow()
    {
        EquipmentControler c = Laws(Piece(3, 1, Cell(0, 0, EquipmentEffectType.Split, BoxType.Fire, Down, new Vector2Int(1, -1))),
            Piece(6, 2, Cell(0, 0, EquipmentEffectType.Split, BoxType.Fire, Down, Vector2Int.right)));
        // The Water tile falls from (3, 2) to the split cell at (3, 1). One copy goes down to (3,
        // 0) and the other diagonally to (4, 0), and both start their own paths at step 1. The
        // original goes into split and not onto the board.
        List<BoxEntity> land = Fall(c, BoxType.Water, 3, out List<BoxEntity> split, out List<BoxEntity> lost);
        Assert.Single(split);
        Assert.Empty(lost);
        Assert.Equal(new[] { 3, 4 }, land.Select(b => b.x));
        Assert.All(land, b => Assert.Equal((BoxType.Water, 1), (b.type, b.startCrossStep)));
        Assert.Equal(Path(3, 2, 3, 1, 3, 0), land[0].crossPoints);
        Assert.Equal(Path(3, 2, 3, 1, 4, 0), land[1].crossPoints);
        Assert.DoesNotContain(split[0], PlayerDateConfig.currData.boxList);
        // In column 6 the right-hand copy would go to x = 7, outside the 7-wide area, so it is
        // lost with a path of only (6, 2), while the down copy lands.
        land = Fall(c, BoxType.Water, 6, out split, out lost);
        Assert.Equal(6, land.Single().x);
        Assert.Equal(Path(6, 2), lost.Single().crossPoints);
    }

    [Fact]
    public void TilesAbsorbedLeavingBySideOrIntoAFullColumnAreLost()
    {
        EquipmentControler c = Laws(Piece(0, 2, Cell(0, 0, EquipmentEffectType.None, BoxType.Wood, Vector2Int.left)), Piece(2, 1, Cell(0, 0, EquipmentEffectType.Absorb)));
        // The Metal tile passes (2, 2) and is absorbed at (2, 1), so nothing lands and the lost
        // tile is marked isAbsorb.
        Assert.Empty(Fall(c, BoxType.Metal, 2, out List<BoxEntity> split, out List<BoxEntity> lost));
        Assert.True(lost.Single().isAbsorb);
        Assert.Equal(Path(2, 2, 2, 1), lost[0].crossPoints);
        Assert.Empty(split);
        // The None cell at (0, 2) pushes the Fire tile left, off the area, so it is lost without
        // being absorbed.
        Assert.Empty(Fall(c, BoxType.Fire, 0, out _, out lost));
        Assert.False(lost.Single().isAbsorb);
        // Five tiles at y 0 to 4 fill column 1, so the next tile there is lost and the box list
        // stays at five.
        for (int y = 0; y < 5; y++) PlayerDateConfig.currData.boxList.Add(Tile(BoxType.Fire, 1, y));
        Assert.Empty(Fall(c, BoxType.Fire, 1, out _, out lost));
        Assert.Single(lost);
        Assert.Equal(5, PlayerDateConfig.currData.boxList.Count);
    }

    [Fact]
    public void DragInKeepsPiecesInsideTheirAreaAndApart()
    {
        EquipmentControler c = new EquipmentControler();
        Equipment wide = Piece(0, 0, Cell(0, 0), Cell(1, 0)), tall = Piece(0, 0, Cell(0, 0), Cell(0, 1));
        // The equipment area is 7 columns by 3 rows. The wide piece fits only at x 0 to 5, and the
        // tall piece fits only at y 0 or 1.
        Assert.False(c.DragIn(new Vector2Int(6, 0), wide, false));
        Assert.False(c.DragIn(new Vector2Int(-1, 0), wide, false));
        Assert.True(c.DragIn(new Vector2Int(5, 2), wide, false));
        Assert.False(c.DragIn(new Vector2Int(0, 2), tall, false));
        // The tall piece at (6, 1) would cover (6, 2), which the wide piece already covers.
        Assert.False(c.DragIn(new Vector2Int(6, 1), tall, false));
        Assert.True(c.DragIn(new Vector2Int(4, 1), tall, false));
        // Dragging a placed piece again moves it rather than adding it, so the count stays 2.
        Assert.True(c.DragIn(new Vector2Int(5, 1), wide, false));
        Assert.Equal(new Vector2Int(5, 1), wide.point);
        Assert.Equal(2, c.equipments.Count);
        // With true the target is the bag, which here takes only rows 0 and 1, so the tall piece
        // fits only at y = 0.
        Assert.False(c.DragIn(new Vector2Int(0, 1), tall, true));
        Assert.True(c.DragIn(new Vector2Int(0, 0), tall, true));
        // CheckEachBox gives 0 for a cell in the equipment area, 1 for a cell in the bag and -1
        // for a cell in neither; moving the tall piece into the bag took it out of the equipment
        // list.
        Assert.Equal((0, 1, -1), (c.CheckEachBox(wide.list[1]), c.CheckEachBox(tall.list[0]), c.CheckEachBox(Cell(0, 0))));
        Assert.Equal(new[] { wide }, c.equipments);
        c.RemoveEquip(tall);
        Assert.Empty(c.bagEquipments);
    }
}
