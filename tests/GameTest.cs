// Shared start for every test: a clean stand-in engine, fresh singletons and statics, a temp save folder, and the user's means.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Subclasses get a fresh world in the constructor, and Dispose fails the test if any error or
/// exception was logged during it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string Map = "UIRoot/BoxMap/", Menu = "UIRoot/StartPanel/", Lues = "UIRoot/BoxMap/LuesPanel/";
    protected const string ExpLabel = "UIRoot/BoxMap/PropertiesPanel/levelSlider/expLabel", Confirm = "UIRoot/PopupPanel/message/confrimBtn";
    /// <summary>
    /// Filled by OnLog with every error and exception message plus its stack.
    /// </summary>
    protected readonly List<string> errors = new List<string>();
    /// <summary>
    /// A unique folder for each test instance; it becomes persistentDataPath, so saves never mix
    /// between tests.
    /// </summary>
    protected readonly string temp = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(temp);
        Fresh();
        // A fixed seed makes random draws the same from run to run.
        UnityEngine.Random.InitState(7);
    }

    // What a restart of the program clears: objects (with their invokes and coroutines), statics, singletons, the PlayerPrefs cache (the file stays).
    protected void Fresh()
    {
        Clear();
        // Nulls PlayerPrefs' private static cache so that the next read reloads from the file.
        typeof(PlayerPrefs).GetField("data", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        foreach (Type t in new[] { typeof(StaticUpdater), typeof(TimerManager), typeof(EventManager), typeof(ObjectPoolManager), typeof(GameDateManager), typeof(ConfigDataManager), typeof(SDKManager), typeof(SystemTime) })
        {
            // Each Singleton<T> closed type has its own static instance field; nulling it makes
            // the next Instance access build a new one.
            typeof(Singleton<>).MakeGenericType(t).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        // Static collections and indexes outlive objects, so they are reset by hand.
        RandomMoveControler.map.Clear();
        BoxMapManager.timers.Clear();
        UIDragDropItem.draggedItems.Clear();
        StorageMapTable.CurrSaveIndex = 0;
        Application.quitRequested = false;
        // Drops handlers left by earlier tests' objects (AndDebug subscribes a lambda it never removes).
        typeof(Application).GetField("logMessageReceived", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Application.logMessageReceived += OnLog;
        // Points the data path at the running assembly's folder, without a trailing separator.
        Application.dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        Application.persistentDataPath = temp;
    }

    static void Clear()
    {
        // The Empty check after destroying every root shows that Destroy takes effect at once
        // here.
        foreach (GameObject go in Engine.Roots) UnityEngine.Object.Destroy(go);
        Assert.Empty(Engine.Roots);
    }

    void OnLog(string text, string stack, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception) errors.Add(type + ": " + text + "\n" + stack);
    }

    // Every test also fails on an exception or error the game logged (the stand-in logs them instead of throwing).
    public void Dispose()
    {
        Clear();
        Application.logMessageReceived -= OnLog;
        // Cleanup of the temp folder is best effort; an IOException is ignored so that the error
        // check below still runs.
        try { Directory.Delete(temp, true); } catch (IOException) { }
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }

    protected static void Wait(float seconds = 2f)
    {
        // Advances in 30 frames per second, running frames until the total reaches the requested
        // time. Wait(0.25f) runs 8 frames, about 0.27 s.
        for (float t = 0; t < seconds; t += 1f / 30f) Engine.Frame(1f / 30f);
    }

    protected static void Boot()
    {
        new GameObject("GameMonoManager").AddComponent<GameMonoManager>();
        // The default 2 s lets start-up finish before the test acts.
        Wait();
    }

    // Slot 0 written through the save (CleanWorld, a one-element place, then setup), then continued from the menu.
    protected static void OpenBoard(Action<PlayerBasicData> setup = null, ulong day = 10)
    {
        // The place weights have one nonzero entry, so every new tile is the same element.
        Boot();
        PlayerBasicData d = PlayerBasicData.instance;
        d.CleanWorld();
        d.gametime = day;
        d.placeEntity = Place(1, "青木林", 0, 10, 0, 0, 0, 0);
        setup?.Invoke(d);
        d.Save();
        // Saving first and then tapping Continue loads the board from slot 0 the way a player
        // would.
        Click(Menu + "startBtn");
        Click(Menu + "ChooseSavePanel/slot0");
    }

    protected static GameObject Find(string path)
    {
        // The trailing slash is trimmed so prefix constants like Map work. The first part is
        // matched against scene roots, each later part against direct children only, and a missing
        // name fails with the full path.
        string[] parts = path.TrimEnd('/').Split('/');
        Transform t = Engine.Roots.FirstOrDefault(g => g.name == parts[0])?.transform;
        for (int i = 1; t != null && i < parts.Length; i++)
        {
            Transform p = t;
            t = Enumerable.Range(0, p.childCount).Select(p.GetChild).FirstOrDefault(c => c.name == parts[i]);
        }
        Assert.True(t != null, "no object " + path);
        return t.gameObject;
    }

    protected static T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();
    protected static string Text(string path) => Get<UILabel>(path).text;
    protected static bool Shown(string path) => Find(path).activeInHierarchy;

    // A tap as the host makes it: only on an active, on-screen object whose button is enabled.
    protected static void Click(string path, float settle = 2f) => Click(Find(path), settle);
    protected static void Click(GameObject go, float settle = 2f)
    {
        UIButton b = go.GetComponent<UIButton>();
        Vector3 p = go.transform.position;
        // Panels moved to ±1500 count as off-screen, so this check also proves which panel is in
        // view.
        Assert.True(go.activeInHierarchy && Math.Abs(p.x) <= 1000 && Math.Abs(p.y) <= 1000 && (b == null || b.isEnabled), go.name + " cannot be tapped");
        go.SendMessage("OnClick");
        Wait(settle);
    }

    protected static void Drag(GameObject from, GameObject to)
    {
        // Whatever is set as hovered between drag start and drag end is the drop target; null
        // means a drop on nothing.
        from.SendMessage("OnDragStart");
        UICamera.hoveredObject = to;
        from.SendMessage("OnDragEnd");
        UICamera.hoveredObject = null;
        Wait();
    }

    protected static List<BoxEntity> Board => PlayerDateConfig.currData.boxList;
    protected static PlayerEntity Player => PlayerEntity.instanse;
    protected static BoxBasic At(int x, int y) => BoxMapManager.Instance.GetBoxUIobj(x, y);
    protected static BoxBasic[] Tiles() => Find(Map + "board").GetComponentsInChildren<BoxBasic>();
    protected static string[] Story() => Find(Map + "StoryPanel/rot").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
    protected static T Saved<T>(string key) where T : class => PlayerPrefsHelper.GetSafetyDataKey<T>(key);

    protected static BoxEntity Tile(BoxType type, int x, int y, object item = null)
    {
        BoxEntity b = new BoxEntity(type, item);
        b.SetPoint(x, y);
        return b;
    }

    protected static PlaceEntity Place(int id, string name, params int[] weights)
    {
        // Weights fill boxwidgets in the order given.
        return new PlaceEntity { placeID = id, placeName = name, goodPlaceLevel = 2, boxwidgets = weights };
    }

    protected static EquipmentEachBox Cell(int x, int y, EquipmentEffectType fx = EquipmentEffectType.None, BoxType type = BoxType.Wood, params Vector2Int[] to)
    {
        EquipmentEachBox c = new EquipmentEachBox { boxType = type, pointVec2 = new Vector2Int(x, y), effectType = fx };
        // A cell given no arrows points down.
        c.fingerVec2s.AddRange(to.Length > 0 ? to : new[] { Vector2Int.down });
        return c;
    }

    protected static Equipment Piece(int px, int py, params EquipmentEachBox[] cells)
    {
        Equipment e = new Equipment { rare = 3, name = "蓝木法则", point = new Vector2Int(px, py) };
        e.list.AddRange(cells);
        return e;
    }

    // A full-width law at row y whose every cell has the same effect.
    protected static Equipment Row(int y, EquipmentEffectType fx, BoxType type, Func<int, Vector2Int[]> to)
    {
        // The piece sits at (0, y), with one cell per column at local x 0 to wx − 1; to(x) picks
        // each column's arrows.
        return Piece(0, y, Enumerable.Range(0, EquipmentControler.wx).Select(x => Cell(x, 0, fx, type, to(x))).ToArray());
    }
}
