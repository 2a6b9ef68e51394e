// The start menu, the save slots, the rank list, settings and the way back from the board.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;
using Xunit;

public class MenuTests : GameTest
{
    const string Slots = Menu + "ChooseSavePanel/";

    /// <summary>
    /// Writes the rank records straight to PlayerPrefs, each with only its game time set.
    /// </summary>
    static void Records(params ulong[] days)
    {
        PlayerPrefsHelper.SetList(StorageMapTable.SaveDataList, days.Select(d => new SavePlayerData { gametime = d }).ToList());
    }

    [Fact]
    public void StartMenuShowsVersionAndRankButtonOnlyWithRecords()
    {
        Boot();
        Assert.Equal(Vector3.zero, Find(Menu).transform.localPosition);
        // After boot the board sits at x 1500, outside the ±1000 range Click accepts.
        Assert.Equal(1500f, Find(Map).transform.localPosition.x);
        Assert.Equal("V1.0", Text(Menu + "versionLabel"));
        Assert.False(Shown(Menu + "rankBtn"));
        Click(Menu + "aBtn");
        Assert.True(Shown(Menu + "A"));
        // The start button toggles the slot panel open and shut.
        Click(Menu + "startBtn");
        Assert.True(Shown(Slots));
        Click(Menu + "startBtn");
        Assert.False(Shown(Slots));
        // Fresh keeps the PlayerPrefs file, so records written after it are seen by the next Boot.
        Fresh();
        Records(30);
        Boot();
        Assert.True(Shown(Menu + "rankBtn"));
    }

    [Fact]
    public void ChooseNewOrContinuedSlotOpensTheBoard()
    {
        Boot();
        PlayerBasicData d = PlayerBasicData.instance;
        // Slot 1 is written and then slot 0 is selected again, so the panel shows one empty slot
        // and one saved one.
        d.ChangeSaveIndex(1);
        d.CleanWorld();
        d.gametime = 400;
        d.playerEntity.level = 2;
        d.playerEntity.exp = 135;
        d.playerEntity.maxExp = 270;
        d.boxList.Add(Tile(BoxType.Fire, 0, 0));
        d.boxList.Add(Tile(BoxType.Water, 0, 1));
        d.Save();
        d.ChangeSaveIndex(0);
        Click(Menu + "startBtn");
        Assert.Equal("空存档", Text(Slots + "slot0/timelabel"));
        Assert.False(Shown(Slots + "slot0/destoryBtn"));
        Assert.Equal("1年40天", Text(Slots + "slot1/timelabel"));
        // Level 2 with 135 of 270 experience shows 50%.
        Assert.Equal("2星(50%)", Text(Slots + "slot1/levellabel"));
        Click(Slots + "slot1");
        Assert.Equal(Vector3.zero, Find(Map).transform.localPosition);
        Assert.Equal(-1500f, Find(Menu).transform.localPosition.x);
        // Fire shows icon_ys2 and Water icon_ys5. The tile at (0, 1) sits at local (0, 105), one
        // 105-unit row up.
        Assert.Equal(new[] { "icon_ys2", "icon_ys5" }, Tiles().OrderBy(t => t.y).Select(t => t.ysSpr.spriteName));
        Assert.Equal(new Vector3(0, 105), At(0, 1).transform.localPosition);
        Assert.True(Shown(Map + "level1/stars/star1"));
        Assert.False(Shown(Map + "level1/stars/star2"));
        Click(Map + "backBtn");
        Click(Menu + "startBtn");
        Click(Slots + "slot0");
        // The empty slot starts a new run with no tiles, the first guide shown and game time 0.
        Assert.Empty(Tiles());
        Assert.False(Shown(Map + "level1/stars/star0"));
        Assert.True(Shown(Map + "GuidePanel/guide0"));
        Assert.Equal(0UL, PlayerDateConfig.currData.gametime);
    }

    [Fact]
    public void DeletingASlotEmptiesIt()
    {
        OpenBoard(d => d.boxList.Add(Tile(BoxType.Wood, 3, 0)), 5);
        Click(Map + "backBtn");
        Click(Menu + "startBtn");
        Assert.Equal("5天", Text(Slots + "slot0/timelabel"));
        Assert.Equal("0星(0%)", Text(Slots + "slot0/levellabel"));
        Click(Slots + "slot0/destoryBtn");
        Assert.Equal("删除存档将永远消失", Text("UIRoot/PopupPanel/message/pmlabel"));
        // Confirming deletes the slot in the file as well, as the check after Fresh and a new Boot
        // below shows.
        Click(Confirm);
        Assert.False(Shown("UIRoot/PopupPanel/message"));
        Assert.Equal("空存档", Text(Slots + "slot0/timelabel"));
        Assert.False(Shown(Slots + "slot0/destoryBtn"));
        Click(Menu + "quitBtn");
        Fresh();
        Boot();
        Click(Menu + "startBtn");
        Assert.Equal("空存档", Text(Slots + "slot0/timelabel"));
        Click(Slots + "slot0");
        Assert.Empty(Board);
        Assert.Empty(Tiles());
    }

    [Fact]
    public void RankListOrdersRecordsFastestFirst()
    {
        // The records are written out of order; the list is read top to bottom by descending local
        // y.
        Records(400, 45, 12);
        Boot();
        Click(Menu + "rankBtn");
        Click(Menu + "rankBtn");
        UILabel[] ranks = Find(Menu + "RankPanel/grid").GetComponentsInChildren<RankUIObj>().OrderByDescending(r => r.transform.localPosition.y).Select(r => r.timeLabel).ToArray();
        // 400 days shows as 1年1月10天, which is 360 + 30 + 10, and 45 days as 1月15天.
        Assert.Equal(new[] { "12天", "1月15天", "1年1月10天" }, ranks.Select(l => l.text));
        Assert.Equal("1", Text(Menu + "RankPanel/grid/1001/ranklabel"));
        Assert.Equal("12天", Text(Menu + "RankPanel/grid/1001/timeLabel"));
        Click(Menu + "RankPanel/closeBtn");
        Assert.False(Shown(Menu + "RankPanel"));
    }

    [Fact]
    public void VolumeSliderSetsTheSoundLevel()
    {
        Boot();
        Click(Menu + "settingBtn");
        Assert.True(Shown(Menu + "setting"));
        UISlider s = Get<UISlider>(Menu + "setting/musicSlider");
        Assert.Equal(1f, s.value);
        s.value = 0.25f;
        // Moving the slider sets the manager's volume at once.
        Assert.Equal(0.25f, AudioManager.Instance.volume);
        Click(Menu + "settingBtn");
        Click(Menu + "settingBtn");
        Assert.Equal(0.25f, s.value);
        // Sounds started later use the stored volume.
        Assert.Equal(0.25f, AudioManager.Instance.PlayAudion("ding").source.volume);
    }

    [Fact]
    public void QuitAsksTheProgramToEnd()
    {
        Boot();
        Click(Menu + "quitBtn");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void BackToStartSavesTheRunForTheNextLaunch()
    {
        // The run starts at day 10 and the two taps advance it to day 12, which the slot label
        // shows after relaunch.
        OpenBoard(d => d.boxList.Add(Tile(BoxType.Metal, 2, 0)));
        Click(Map + "tapArea");
        Click(Map + "tapArea");
        int tiles = Board.Count;
        Click(Map + "backBtn");
        Assert.Equal(Vector3.zero, Find(Menu).transform.localPosition);
        Assert.Equal(1500f, Find(Map).transform.localPosition.x);
        // Fresh clears all in-memory state, so the board seen after Continue comes from the file
        // alone.
        Fresh();
        Boot();
        Click(Menu + "startBtn");
        Assert.Equal("12天", Text(Slots + "slot0/timelabel"));
        Click(Slots + "slot0");
        Assert.Equal(tiles, Tiles().Length);
        Assert.Contains(Tiles(), t => t.type == BoxType.Metal);
    }

    [Fact]
    public void SaveSlotsKeepTheirOwnKeysAndRoundTrip()
    {
        PlayerBasicData d = PlayerBasicData.instance;
        d.CleanWorld();
        d.gametime = 40;
        d.playerEntity.level = 3;
        d.playerEntity.exp = 135;
        d.playerEntity.maxExp = 640;
        d.playerEntity.equipmentControler.equipments.Add(Piece(1, 1, Cell(0, 0, EquipmentEffectType.Split, BoxType.Fire, Vector2Int.down, Vector2Int.right)));
        d.boxList.Add(Tile(BoxType.Fire, 2, 0));
        d.placeEntity = Place(2, "赤焰谷", 1, 2, 3, 4, 5, 6);
        d.luesData = new LuesData(3) { values = new[] { 1, 2, 3, 4, 5 }, rerollCount = 1 };
        d.Save();
        d.ChangeSaveIndex(1);
        // Switching to an unused slot loads nothing: the player is null and the time is 0.
        Assert.Null(d.playerEntity);
        Assert.Equal(0UL, d.gametime);
        d.CleanWorld();
        d.gametime = 7;
        d.Save();
        // After Fresh, the per-slot getters read each slot's own keys without switching slots.
        Fresh();
        PlayerBasicData e = PlayerBasicData.instance;
        Assert.Equal(40UL, e.GetGameTime(0));
        Assert.Equal(7UL, e.GetGameTime(1));
        Assert.Equal(3, e.GetPlayerLevel(0, out int f));
        // 135 / 640 is about 21.1%, reported as 21.
        Assert.Equal(21, f);
        e.ChangeSaveIndex(0);
        Assert.Equal(40UL, e.gametime);
        Assert.Equal(135UL, e.playerEntity.exp);
        Equipment eq = e.playerEntity.equipmentControler.equipments.Single();
        Assert.Equal(new Vector2Int(1, 1), eq.point);
        Assert.Equal(new[] { Vector2Int.down, Vector2Int.right }, eq.list[0].fingerVec2s);
        Assert.Equal(EquipmentEffectType.Split, eq.list[0].effectType);
        Assert.Equal((BoxType.Fire, 2), (e.boxList.Single().type, e.boxList.Single().x));
        Assert.Equal(("赤焰谷", 6), (e.placeEntity.placeName, e.placeEntity.boxwidgets[5]));
        Assert.Equal((3, 1), (e.luesData.level, e.luesData.rerollCount));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, e.luesData.values);
        // Resetting slot 1's time leaves slot 0 untouched.
        e.ResetGameTime(1);
        Assert.Equal(0UL, e.GetGameTime(1));
        Assert.Equal(40UL, e.GetGameTime(0));
    }
}
