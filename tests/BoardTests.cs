// The board: tapping tiles in, clearing groups, levels and insight, herb, map and ad tiles, story, guide and godhood.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact opens the board with OpenBoard, whose callback edits the player data first. It then
/// acts through clicks, key presses and waits, and checks the board model (Board), the tile objects
/// (Tiles), labels and saved prefs.
/// </summary>
public class BoardTests : GameTest
{
    const string Reroll = Lues + "rerollBtn";

    /// <summary>
    /// Tile i goes to x = i / 5 and y = i % 5, filling columns of five. So 22 tiles fill columns 0
    /// to 3 and rows 0 and 1 of column 4, all as one connected group.
    /// </summary>
    static void Group(PlayerBasicData d, int count, BoxType type = BoxType.Wood)
    {
        for (int i = 0; i < count; i++) d.boxList.Add(Tile(type, i / 5, i % 5));
    }

    /// <summary>
    /// Reads the labels talent1 to talent5 under the panel, in that order, as integers; a label
    /// that is not an integer throws.
    /// </summary>
    static int[] Shown5(string panel) => Enumerable.Range(1, 5).Select(i => int.Parse(Text(panel + "talent" + i + "/value"))).ToArray();

    [Fact]
    public void TapAndSpaceDropTilesThroughTheLawGrid()
    {
        // Only one of the place's six values is nonzero, so the tap and the Space press each drop
        // a tile of that kind, and both are expected to be Fire.
        OpenBoard(d => d.placeEntity = Place(2, "赤焰谷", 0, 0, 10, 0, 0, 0));
        Click(Map + "tapArea");
        Engine.PressKey(KeyCode.Space);
        Wait();
        BoxEntity[] fire = Board.Where(b => b.type == BoxType.Fire).ToArray();
        Assert.Equal(2, fire.Length);
        // Each tile records the cells it passed in its column, from row 2 down to its landing row
        // 0.
        Assert.All(fire, b => Assert.Equal(new[] { new Vector2Int(b.x, 2), new Vector2Int(b.x, 1), new Vector2Int(b.x, 0) }, b.crossPoints));
        Assert.Equal(Board.Count, Tiles().Length);
        Assert.All(Tiles().Where(t => t.type == BoxType.Fire), t =>
        {
            Assert.Equal("icon_ys2", t.ysSpr.spriteName);
            // Tiles sit 103 units apart per column and 105 per row, so a tile at (2, 1) is at
            // (206, 105).
            Assert.Equal(new Vector3(103 * t.x, 105 * t.y), t.transform.localPosition);
        });
        Assert.Equal(12UL, PlayerDateConfig.currData.gametime);
    }

    [Fact]
    public void TheThirtiethDaySaveKeepsTheRowOfALandingTile()
    {
        OpenBoard(d => d.boxList.AddRange(Enumerable.Range(0, 7).Select(x => Tile(BoxType.Metal, x, 0))), 29);
        Click(Map + "tapArea");
        int tiles = Board.Count;
        Fresh();
        Boot();
        Click(Menu + "startBtn");
        Click(Menu + "ChooseSavePanel/slot0");
        // After a restart and reloading slot 0, no two tiles may share a position, which would
        // fail if the landed tile's row were lost in the save.
        Assert.Equal(tiles, Tiles().Select(t => t.transform.localPosition).Distinct().Count());
    }

    [Fact]
    public void ThePlaceChartsSegmentsTurnByAllTheFillsBeforeThem()
    {
        OpenBoard(d => d.placeEntity = Place(1, "青木林", 0, 10, 10, 10, 10, 0));
        string path = Map + "PlaceUIObj/chart/round0";
        float turn = 0;
        for (int i = 1; i < 6; i++)
        {
            // Each segment from round1 to round5 is a child of the one before, so its full turn is
            // the sum of the local turns along the path.
            path += "/round" + i;
            Quaternion q = Find(path).transform.localRotation;
            // For a turn about z alone, z = sin(a/2) and w = cos(a/2), so 2·atan2(z, w) gives the
            // angle a, here in degrees.
            turn += (float)(2 * System.Math.Atan2(q.z, q.w) * 180 / System.Math.PI);
            // The fills 0, 10, 10, 10, 10 total 40, so each 10 is a quarter turn. Segment i is
            // turned by the fills before it: 0, 90, 180, 270 and 360 degrees, compared to one
            // decimal place.
            Assert.Equal(90 * (i - 1), turn, 1);
        }
    }

    [Fact]
    public void ClickClearsOnlyTheConnectedSameTypeGroup()
    {
        // A controller of an earlier scene, destroyed since: the new scene's takes its id.
        Object.Destroy(new GameObject("old").AddComponent<RandomMoveControler>().gameObject);
        // The Wood tiles at (0,0), (0,1) and (1,0) touch each other. The Wood at (2,1) borders
        // only Fire and Water, so clicking (0,1) must clear three tiles and leave that one.
        OpenBoard(d => d.boxList.AddRange(new[] { Tile(BoxType.Wood, 0, 0), Tile(BoxType.Wood, 0, 1), Tile(BoxType.Wood, 1, 0),
            Tile(BoxType.Fire, 1, 1), Tile(BoxType.Water, 2, 0), Tile(BoxType.Wood, 2, 1) }));
        Click(At(0, 1).gameObject, 3);
        Assert.Equal(3, Tiles().Length);
        Assert.Equal(new[] { BoxType.Wood, BoxType.Fire, BoxType.Water }, Board.Select(b => b.type).OrderBy(t => t));
        Assert.Equal(BoxType.Wood, At(2, 1).type);
        Assert.Equal(BoxType.Fire, At(1, 0).type);
        // The Fire tile at (1,1) falls into the cleared cell (1,0), which puts it at local (103,
        // 0).
        Assert.Equal(new Vector3(103, 0), At(1, 0).transform.localPosition);
        Assert.Null(At(0, 0));
        Assert.Equal("3/10", Text(ExpLabel));
    }

    [Fact]
    public void ALargeGroupFindsAnItemOfThePlace()
    {
        OpenBoard(d =>
        {
            d.placeEntity.elixirList.Add(new Elixir { name = "灵芝", rare = 2, level = 2, talentIds = { 1 }, addCounts = { 2 } });
            // Clearing this 22-tile group is expected to leave exactly one tile, which holds the
            // herb added to the place.
            Group(d, 22);
        });
        Click(At(0, 0).gameObject, 9);
        Assert.Equal("灵芝", Board.Single().elixir.name);
        Assert.Equal("Leaves-Icon-Small", Tiles().Single().ysSpr.spriteName);
        Assert.Contains("你在青木林的树根下发现了一株灵芝。", Story());
        Assert.Equal(0, PlayerDateConfig.currData.placeEntity.treasureCount);
    }

    [Fact]
    public void LevelUpOpensTheInsightPanelToRerollAndConfirm()
    {
        // Experience 9 plus the two cleared tiles gives 11 of the 10 needed, so the player reaches
        // level 1 with 1 of the next 80 left.
        OpenBoard(d => { d.playerEntity.exp = 9; Group(d, 2); });
        Click(At(0, 0).gameObject, 3);
        Assert.True(Shown(Lues));
        Assert.True(Shown(Map + "level1/stars/star0"));
        Assert.False(Shown(Map + "level1/stars/star1"));
        Assert.Equal("1/80", Text(ExpLabel));
        Assert.Equal(1, PlayerDateConfig.currData.luesData.level);
        Assert.Equal("tips:提升元素认知能让你吸收对应灵气时获得更多的经验", Text(Lues + "des"));
        // Three rerolls use up the allowance, which the label shows as 0/3 and the button shows as
        // disabled.
        for (int i = 0; i < 3; i++) Click(Reroll);
        Assert.Equal("重新随机(0/3)", Text(Reroll));
        Assert.False(Get<UIButton>(Reroll).isEnabled);
        int[] values = PlayerDateConfig.currData.luesData.values.ToArray();
        // SendMessage calls OnClick directly rather than through Click; since the values must not
        // change, the handler itself has to refuse a fourth reroll.
        Find(Reroll).SendMessage("OnClick");
        Wait();
        Assert.Equal(values, PlayerDateConfig.currData.luesData.values);
        Assert.Equal(values, Shown5(Lues));
        Assert.Equal("共提升元素认知:" + values.Sum() + "点", Text(Lues + "maxValueLabel"));
        LuesData saved = Saved<LuesData>("500");
        Assert.Equal(0, saved.rerollCount);
        Assert.Equal(values, saved.values);
        Click(Lues + "confirmBtn");
        Assert.False(Shown(Lues));
        // After confirming, each shown talent is one above its insight value, and the saved
        // insight level becomes -1.
        Assert.Equal(values.Select(v => v + 1), Shown5(Map + "PropertiesPanel/grid/"));
        Assert.Equal(-1, Saved<LuesData>("500").level);
    }

    [Fact]
    public void AnAdTriplesOneValueAboveFiveOnce()
    {
        // Only the first value, 6, is above five, so only double0 is shown.
        OpenBoard(d => d.luesData = new LuesData(2) { values = new[] { 6, 2, 3, 4, 5 } });
        Assert.True(Shown(Lues + "double0"));
        Assert.False(Shown(Lues + "double1"));
        Click(Lues + "double0");
        Assert.Equal("每次境界提升只有一次三倍机会，是否观看广告", Text("UIRoot/PopupPanel/message/pmlabel"));
        Click(Confirm);
        // The ad triples 6 to 18, giving a total of 18 + 2 + 3 + 4 + 5 = 32; after that, both the
        // triple offer and the rerolls are gone.
        Assert.Equal(new[] { 18, 2, 3, 4, 5 }, Shown5(Lues));
        Assert.Equal("共提升元素认知:32点", Text(Lues + "maxValueLabel"));
        Assert.False(Shown(Lues + "double0"));
        Assert.False(Get<UIButton>(Reroll).isEnabled);
        Assert.Equal(1UL, PlayerBasicData.instance.adShowTotal);
        Click(Lues + "confirmBtn");
        // The talents end one above each value: 19, 3, 4, 5 and 6.
        Assert.Equal(new[] { 19, 3, 4, 5, 6 }, Player.talents);
    }

    [Fact]
    public void HerbTileRaisesItsTalents()
    {
        Elixir herb = new Elixir { name = "赤炎花", rare = 1, level = 1, talentIds = { 2, 5 }, addCounts = { 3, 1 } };
        OpenBoard(d => d.boxList.Add(Tile(BoxType.Elixir, 3, 0, herb)));
        Assert.Equal("Leaves-Icon-Small", At(3, 0).ysSpr.spriteName);
        Click(At(3, 0).gameObject, 3);
        Assert.Empty(Board);
        Assert.Empty(Tiles());
        // Starting from 1 each, talent 2 rises by 3 to 4 and talent 5 rises by 1 to 2, pairing the
        // herb's talentIds with its addCounts.
        Assert.Equal(new[] { 1, 4, 1, 1, 2 }, Shown5(Map + "PropertiesPanel/grid/"));
        Assert.Contains("元素认知提升：火 3↑  水 1↑  ", Story());
        // Two animated refreshes with a talent change between them keep the player's talents.
        PropertiesPanel props = BoxMapManager.Instance.propertiesPanel;
        props.RefreshTalent(true);
        Wait(1);
        Player.talents[0] = 9;
        props.RefreshTalent(true);
        Wait(1);
        Assert.Equal(new[] { 9, 4, 1, 1, 2 }, Player.talents);
        Assert.Equal(new[] { 9, 4, 1, 1, 2 }, Shown5(Map + "PropertiesPanel/grid/"));
    }

    [Fact]
    public void MapTileTravelsKeepsOrDrops()
    {
        OpenBoard(d => d.boxList.AddRange(new[] { Tile(BoxType.Place, 0, 0, Place(3, "厚土原", 1, 1, 1, 9, 1, 1)),
            Tile(BoxType.Place, 1, 0, Place(4, "金锋岭", 1, 1, 1, 1, 9, 1)), Tile(BoxType.Place, 2, 0, Place(5, "碧水泽", 0, 0, 0, 0, 0, 10)) }));
        Assert.Equal("Map-Icon", At(0, 0).ysSpr.spriteName);
        // Retain keeps a place tile, quit drops it, and use moves the player there and removes it,
        // so only 厚土原 is left on the board.
        Click(At(0, 0).gameObject);
        Assert.Equal("厚土原", Text(Map + "NewPlacePanel/place/placeName"));
        Click(Map + "NewPlacePanel/retainBtn");
        Assert.False(Shown(Map + "NewPlacePanel"));
        Click(At(1, 0).gameObject);
        Click(Map + "NewPlacePanel/quitBtn");
        Assert.Null(At(1, 0));
        Click(At(2, 0).gameObject);
        Click(Map + "NewPlacePanel/useBtn");
        Assert.Equal("碧水泽", Text(Map + "PlaceUIObj/placeName"));
        // Only the last of 碧水泽's six values is nonzero, so its first element reads 100.0% and the
        // second row is hidden.
        Assert.Equal("100.0%", Text(Map + "PlaceUIObj/evGrid/ev0/value"));
        Assert.False(Shown(Map + "PlaceUIObj/evGrid/ev1"));
        Assert.Equal(5, PlayerDateConfig.currData.placeEntity.placeID);
        Assert.Contains(Story(), s => s.StartsWith("你来到了碧水泽"));
        Assert.Equal("厚土原", Board.Single().place.placeName);
    }

    [Fact]
    public void AdTileTradesTheElementsForThreeRareLaws()
    {
        OpenBoard(d => d.boxList.AddRange(new[] { Tile(BoxType.AD, 0, 0), Tile(BoxType.Wood, 1, 0), Tile(BoxType.Fire, 2, 0),
            Tile(BoxType.Null, 3, 0), Tile(BoxType.AD, 4, 0) }));
        Assert.Equal("Eye-Outline-Icon", At(0, 0).ysSpr.spriteName);
        Click(At(0, 0).gameObject);
        Assert.StartsWith("天道出现的巨大缝隙", Text("UIRoot/PopupPanel/message/pmlabel"));
        Click(Confirm, 4);
        // Accepting the ad on the first AD tile leaves three Equipment tiles of rarity 4 to 6 plus
        // the second AD tile.
        Assert.Equal(new[] { BoxType.Equipment, BoxType.Equipment, BoxType.Equipment, BoxType.AD }, Board.Select(b => b.type).OrderBy(t => t).ToArray());
        Assert.All(Board.Where(b => b.type == BoxType.Equipment), b => Assert.InRange(b.equipment.rare, 4, 6));
        Assert.Equal(4, Tiles().Length);
        Assert.Equal(1UL, PlayerBasicData.instance.adShowTotal);
        Click(Tiles().Single(t => t.type == BoxType.AD).gameObject);
        // Cancelling the second AD tile's offer removes that tile and shows the closing message.
        Click("UIRoot/PopupPanel/message/cancelBtn");
        Assert.DoesNotContain(Board, b => b.type == BoxType.AD);
        Assert.Contains(Find("UIRoot/PopupPanel").GetComponentsInChildren<UILabel>(true), l => l.text == "天道缝隙闭合了");
    }

    [Fact]
    public void AdRewardLettersUnlockCleanMapAndAuto()
    {
        OpenBoard(d =>
        {
            d.adShowTotal = 5;
            d.boxList.Add(Tile(BoxType.Place, 0, 0, Place(3, "厚土原", 1, 1, 1, 9, 1, 1)));
            PlaceEntity good = Place(5, "碧水泽", 1, 1, 1, 1, 1, 9);
            // This place is the one the clean-map button keeps, as the later check on the board
            // shows.
            good.goodPlaceLevel = 5;
            d.boxList.Add(Tile(BoxType.Place, 1, 0, good));
        });
        Assert.True(Shown(Map + "adLetter"));
        Assert.True(Shown(Map + "cleanMapBtn"));
        Assert.False(Shown(Map + "autoBtn"));
        Click(Map + "adLetter");
        Assert.StartsWith("为了感谢您对游戏的支持", Text("UIRoot/PopupPanel/message/pmlabel"));
        Assert.False(Shown(Map + "adLetter"));
        Click(Map + "cleanMapBtn");
        Assert.Equal("碧水泽", Board.Single().place.placeName);
        // Raising the ad count to 15 unlocks the second award and, with it, the auto button.
        PlayerBasicData.instance.adShowTotal = 15;
        Click(Map + "adLetter");
        Assert.True(PlayerBasicData.instance.ADAward2);
        Click(Map + "autoBtn", 1.1f);
        Assert.Equal("on", Text(Map + "autoBtn/autoLabel"));
        Assert.InRange(Board.Count, 4, 6);
        // A second click turns auto off; waiting afterwards must not change the tile count.
        Click(Map + "autoBtn", 0);
        int count = Board.Count;
        Wait();
        Assert.Equal("off", Text(Map + "autoBtn/autoLabel"));
        Assert.Equal(count, Board.Count);
    }

    [Fact]
    public void StoryLogAddsADayStoryOnTheThirtyThirdDay()
    {
        OpenBoard(d => d.placeEntity = Place(2, "赤焰谷", 0, 0, 10, 0, 0, 0), 32);
        // The log starts with only the date line, and one tap adds the place's story line after
        // it.
        Assert.Equal(new[] { "1月2天" }, Story());
        Click(Map + "tapArea");
        Assert.Equal(new[] { "1月2天", "赤焰谷中热浪翻滚，你以火炼心。" }, Story());
        Assert.Equal(new Vector3(0, -25), Find(Map + "StoryPanel/rot").GetComponentsInChildren<UILabel>().First().transform.localPosition);
    }

    [Fact]
    public void GuideLeadsFromTappingToClearing()
    {
        OpenBoard(null, 0);
        PlayerDateConfig.currData.placeEntity = Place(1, "青木林", 0, 10, 0, 0, 0, 0);
        Assert.True(Shown(Map + "GuidePanel/guide0"));
        // Eleven taps, half a second apart, end guide step 0 and bring up step 1.
        for (int i = 0; i < 11; i++) Click(Map + "tapArea", 0.5f);
        Assert.False(Shown(Map + "GuidePanel/guide0"));
        Assert.True(Shown(Map + "GuidePanel/guide1"));
        Click(Tiles().First(t => t.type == BoxType.Wood).gameObject);
        Assert.False(Shown(Map + "GuidePanel/guide1"));
    }

    [Fact]
    public void GodhoodIsRecordedAtLevelTwelve()
    {
        // Under de-DE, decimals are written with a comma, so the labels and the saved run must
        // come out as under the invariant culture. The invariant culture is set back before the
        // later steps.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        OpenBoard(d =>
        {
            d.playerEntity.level = 11;
            // With experience one point short of the maximum, the two cleared tiles lift level 11
            // to 12, where godhood is recorded.
            d.playerEntity.exp = d.playerEntity.maxExp - 1;
            d.playerEntity.passTime = 123;
            d.playerEntity.talents = new[] { 3, 1, 1, 1, 1 };
            Group(d, 2);
        });
        Click(At(0, 0).gameObject, 3);
        Assert.False(Shown(Map + "level1"));
        Assert.Equal("1阶", Text(Map + "level2/level2Label"));
        // The godhood day is the stored passTime 123 plus one.
        Assert.Equal("成神日: 124天", Text(Map + "level2/passTimeLabel"));
        Assert.Equal("恭喜你达成《成神》的通关成就", Text(Lues + "des"));
        SavePlayerData run = Utility.PlayerPrefsHelper.GetSafetyListKey<SavePlayerData>("600").Single();
        Assert.Equal(124UL, run.gametime);
        Assert.Equal(new[] { 3, 1, 1, 1, 1 }, run.talents);
        Assert.Equal(1f, run.versionId);
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Click(Map + "tapArea");
        Assert.Equal(124UL, Player.passTime);
        Click(Map + "backBtn");
        Click(Menu + "rankBtn");
        // 124 days show as 4月4天, that is 4 × 30 + 4.
        Assert.Equal("4月4天", Text(Menu + "RankPanel/grid/1001/timeLabel"));
    }
}
