// Parts the game holds but never opens, called as their callers would, and the small widgets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;
using Xunit;

public class WidgetTests : GameTest
{
    /// <summary>
    /// Creates a fresh GameObject, parents it, and returns the added component. With a null parent
    /// the object stays at the scene root. Passing false to SetParent keeps the new object's local
    /// position, rotation and scale instead of keeping its world values.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds a box with a background texture on itself, plus value-label and icon-sprite children.
    /// The asserts later read valueLabel.text and iconSprite.spriteName from these boxes.
    /// </summary>
    static BoxUIObj Box(Transform parent)
    {
        BoxUIObj b = Make<BoxUIObj>("box", parent);
        b.bg = b.gameObject.AddComponent<UITexture>();
        b.valueLabel = Make<UILabel>("value", b.transform);
        b.iconSprite = Make<UISprite>("icon", b.transform);
        return b;
    }

    [Fact]
    public void ANewHerbGoesIntoTheChosenElixirSlot()
    {
        OpenBoard();
        const string Slots = Map + "CurrElixirPanel/grid/";
        int done = 0;
        // The elixir has level 3 and two talents with counts 4 and 2. Each time the panel reports
        // completion, the callback increments done.
        NewElixirPanel.Instance.OpenPanel(new Elixir { name = "青灵草", level = 3, rare = 4, talentIds = { 1, 3 }, addCounts = { 4, 2 } }, () => done++);
        Wait();
        Assert.Equal("青灵草", Text(Map + "NewElixirPanel/elixir/all/elixirName"));
        // Before a choice is made, slot1 shows its select marker, and the current-elixir panel
        // sits at x = -200.
        Assert.True(Shown(Slots + "slot1/select"));
        Assert.Equal(-200f, Find(Map + "CurrElixirPanel").transform.localPosition.x);
        // Clicking the marked slot places the elixir there. That closes the new-elixir panel,
        // clears the marker and runs the callback once.
        Click(Slots + "slot1");
        Assert.False(Shown(Map + "NewElixirPanel") || Shown(Slots + "slot1/select"));
        Assert.Equal(1, done);
        Assert.Equal("青灵草", Text(Slots + "slot1/all/elixirName"));
        // The three star sprites match level 3.
        Assert.Equal(3, Find(Slots + "slot1/all/stars").GetComponentsInChildren<UISprite>().Length);
        // Box values follow addCounts in order: 4 then 2.
        Assert.Equal(new[] { "4", "2" }, Find(Slots + "slot1/all/grid").GetComponentsInChildren<BoxUIObj>().Select(b => b.valueLabel.text));
        Assert.False(Shown(Slots + "slot0/all"));
        // After placement the current-elixir panel moves to x = -560, and its bag button brings it
        // back to -200.
        Assert.Equal(-560f, Find(Map + "CurrElixirPanel").transform.localPosition.x);
        Click(Map + "CurrElixirPanel/bagBtn");
        Assert.Equal(-200f, Find(Map + "CurrElixirPanel").transform.localPosition.x);
        NewElixirPanel.Instance.OpenPanel(new Elixir { name = "冰心兰", talentIds = { 5 }, addCounts = { 1 } }, () => done++);
        // Retaining does not run the completion callback, so done stays at 1.
        Click(Map + "NewElixirPanel/retainBtn");
        Assert.Equal(1, done);
        NewElixirPanel.Instance.OpenPanel(new Elixir { name = "冰心兰", talentIds = { 5 }, addCounts = { 1 } }, () => done++);
        // Quitting does run the callback, so done reaches 2.
        Click(Map + "NewElixirPanel/quitBtn");
        Assert.Equal(2, done);
        // A click sent straight to slot2 while no new elixir is pending leaves slot2 empty.
        Find(Slots + "slot2").SendMessage("OnClick");
        Assert.False(Shown(Slots + "slot2/all"));
    }

    [Fact]
    public void RecipePanelShowsWhatARecipeNeeds()
    {
        GameObject root = new GameObject("recipe");
        // The root stays inactive while the panel and its recipe objects are wired. It is
        // activated only once every field is set, so anything that runs on activation sees the
        // wired references.
        root.SetActive(false);
        NewRecipePanel p = root.AddComponent<NewRecipePanel>();
        RecipeUIObj[] objs = new RecipeUIObj[2];
        for (int i = 0; i < 2; i++)
        {
            objs[i] = Make<RecipeUIObj>("r" + i, root.transform);
            objs[i].name = Make<UILabel>("name", objs[i].transform);
            objs[i].grid = Make<UIGrid>("grid", objs[i].transform);
            // Each grid gets three boxes, more than either recipe needs. That way unused boxes
            // must be hidden.
            for (int j = 0; j < 3; j++) Box(objs[i].grid.transform);
        }
        (p.elixirObj, p.equipmentObj, p.elixirRUiObj, p.equipmentRUiObj) = (objs[0].gameObject, objs[1].gameObject, objs[0], objs[1]);
        root.SetActive(true);
        int done = 0, altered = 0;
        // Counts the RecipeAlter events raised while this test runs.
        EventManager.Instance.AddEventListener(EventID.RecipeAlter, a => altered++);
        // needCounts {2, 0}: only box id 3 with count 2 should appear. The asserts expect the
        // zero-count entry for id 5 to stay hidden.
        p.OpenPanel(new Recipe { type = ItemType.ELIXIR, name = "筑基丹", needBoxIds = { 3, 5 }, needCounts = { 2, 0 } }, () => done++);
        Assert.True(objs[0].gameObject.activeSelf && !objs[1].gameObject.activeSelf);
        Assert.Equal("筑基丹", objs[0].name.text);
        BoxUIObj[] need = objs[0].grid.GetComponentsInChildren<BoxUIObj>();
        // GetComponentsInChildren without includeInactive returns active boxes only, so Single()
        // proves exactly one box is shown. Its label is 2 and its sprite name is built from id 3.
        Assert.Equal(("2", "icon_ys3"), (need.Single().valueLabel.text, need[0].iconSprite.spriteName));
        // Using the recipe runs the callback once, raises RecipeAlter once and hides the root.
        p.Use_Click();
        Assert.Equal((1, 1), (done, altered));
        Assert.False(root.activeSelf);
        // An EQUIPMENT recipe swaps which of the two objects is active.
        p.OpenPanel(new Recipe { type = ItemType.EQUIPMENT, name = "火法则", needBoxIds = { 2 }, needCounts = { 4 } }, () => done++);
        Assert.True(objs[1].gameObject.activeSelf && !objs[0].gameObject.activeSelf);
        // Retaining does not run the callback, so done stays at 1.
        p.RetainBtn_Click();
        Assert.Equal(1, done);
    }

    [Fact]
    public void ConfirmPanelShowsItsCostAndAnswers()
    {
        // The close, cost and ad objects are bare label objects. Because of that, consumeLabel and
        // currAdLabel below are the very UILabels on consumeObj and showAd.
        CommonConfirmPanel p = Make<CommonConfirmPanel>("confirm");
        (p.closeBtn, p.consumeObj, p.showAd) = (Make<UILabel>("close", p.transform).gameObject, Make<UILabel>("cost", p.transform).gameObject, Make<UILabel>("ad", p.transform).gameObject);
        (p.confrimLabel, p.quitLabel, p.consumeLabel, p.currAdLabel, p.desLabel) = (Make<UILabel>("ok", p.transform), Make<UILabel>("quit", p.transform),
            p.consumeObj.GetComponent<UILabel>(), p.showAd.GetComponent<UILabel>(), Make<UILabel>("des", p.transform));
        string answer = "";
        // With the trailing arguments true, 3, false, the asserts expect a cost label of X3 and an
        // ad label of :5. They also expect the close button hidden and both the cost and ad
        // objects shown.
        p.OpenPanel("花费灵石？", () => answer += "yes", () => answer += "no", "好", "不", true, 3, false);
        Assert.Equal(("花费灵石？", "好", "不", "X3", ":5"), (p.desLabel.text, p.confrimLabel.text, p.quitLabel.text, p.consumeLabel.text, p.currAdLabel.text));
        Assert.False(p.closeBtn.activeSelf);
        Assert.True(p.consumeObj.activeSelf && p.showAd.activeSelf);
        // Confirming runs the yes callback and hides the panel.
        p.Comfrim_Click();
        Assert.False(p.gameObject.activeSelf);
        // ReOpen brings the panel back with the text from the last OpenPanel.
        p.ReOpen();
        Assert.Equal("花费灵石？", p.desLabel.text);
        p.Quit_Click();
        Assert.Equal("yesno", answer);
        // Null callbacks and default arguments hide the cost and ad objects. Quitting then runs
        // nothing, so answer is unchanged and no exception escapes.
        p.OpenPanel("再来", null, null);
        Assert.False(p.consumeObj.activeSelf || p.showAd.activeSelf);
        p.Quit_Click();
        Assert.Equal("yesno", answer);
    }

    [Fact]
    public void PopupsFadeBackToThePoolAndTheBackdropFollowsTheStack()
    {
        Boot();
        // A text popup and a numeric popup are shown in that order. The text one shows its tag
        // with the description; the number one shows the award label as X3.
        PopupPanel.Instance.ShowPopup("广告加载失败");
        PopupPanel.Instance.ShowPopup(3);
        Wait(0.5f);
        PopupUIObj[] shown = Find("UIRoot/PopupPanel").GetComponentsInChildren<PopupUIObj>();
        Assert.Equal(new[] { "广告加载失败", "X3" }, shown.Select(s => s.tagObj.activeSelf ? s.tagDes.text : s.awardLabel.text));
        // About two seconds after showing, both popups are inactive again, so the active-only
        // search finds none.
        Wait(1.5f);
        Assert.Empty(Find("UIRoot/PopupPanel").GetComponentsInChildren<PopupUIObj>());
        // A third popup reuses a pooled object. Counting inactive ones too still gives 2, so no
        // new object was made.
        PopupPanel.Instance.ShowPopup("again");
        Assert.Equal(2, Find("UIRoot/PopupPanel").GetComponentsInChildren<PopupUIObj>(true).Length);

        UIManager ui = UIManager.Instance;
        Assert.False(Shown("UIRoot/BackgroundPanel"));
        UIChildPanelDecorator a = Make<UIChildPanelDecorator>("a"), b = Make<UIChildPanelDecorator>("b"), c = Make<UIChildPanelDecorator>("c");
        (a.depth, b.depth, c.depth) = (10, 20, 30);
        a.OpenPanel(true);
        // The backdrop sits one below the top panel: 10 gives 9, and after b opens, 20 gives 19.
        Assert.Equal(9, ui.backgroundPanel.uipanel.depth);
        b.OpenPanel(true);
        Assert.Equal(19, ui.backgroundPanel.uipanel.depth);
        // Clicking the backdrop closes only the top panel, b. The backdrop stays for a and drops
        // back below a's depth of 10.
        Click("UIRoot/BackgroundPanel", 0);
        Assert.False(b.gameObject.activeSelf);
        Assert.True(a.gameObject.activeSelf && ui.backgroundPanel.gameObject.activeSelf);
        Assert.InRange(ui.backgroundPanel.uipanel.depth, 0, 9);
        // Closing the last open panel also hides the backdrop.
        a.ClosePanel();
        Assert.False(a.gameObject.activeSelf || ui.backgroundPanel.gameObject.activeSelf);
        c.OpenPanel(true);
        c.ClosePanel();
        Assert.False(ui.backgroundPanel.gameObject.activeSelf);
    }

    [Fact]
    public void ChartLevelBarCountLabelAndTweenGroup()
    {
        Transform root = new GameObject("widgets").transform;
        // Kept inactive while the rounds and their fields are wired, then activated once they are
        // complete.
        root.gameObject.SetActive(false);
        CircularChartManager chart = Make<CircularChartManager>("chart", root);
        chart.rounds = new List<FollowRound>();
        for (int i = 0; i < 3; i++)
        {
            FollowRound r = Make<FollowRound>("r" + i, chart.transform);
            r.currTexture = r.gameObject.AddComponent<UITexture>();
            // Each round points at the previous round's texture; the first has none.
            r.priorObj = i > 0 ? chart.rounds[i - 1].currTexture : null;
            chart.rounds.Add(r);
        }
        (chart.curve, chart.movetime) = (AnimationCurve.EaseInOut(0, 0, 1, 1), 0.5f);
        root.gameObject.SetActive(true);
        // On activation each round's colour comes from GlobleHelper.GetColor with its own index.
        Assert.Equal(GlobleHelper.GetColor(2), chart.rounds[2].currTexture.color);
        // Values {1, 3, 0} total 4, so the fills end at 1/4 = 0.25, 3/4 = 0.75 and 0. Round 1 is
        // rotated 90°, that is 0.25 of a turn, so it starts where round 0 ends.
        chart.Refresh(new List<int> { 1, 3, 0 });
        Wait(0.3f);
        // At 0.3 s of the 0.5 s ease-in-out move, round 1 is between its start and its final 0.75.
        Assert.InRange(chart.rounds[1].currTexture.fillAmount, 0.3f, 0.6f);
        Wait(0.5f);
        Assert.Equal(new[] { 0.25f, 0.75f, 0f }, chart.rounds.Select(r => r.currTexture.fillAmount));
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 90)), chart.rounds[1].transform.localRotation);
        // A zero total still settles every fill at 0.
        chart.Refresh(new List<int> { 0, 0, 0 });
        Wait(0.6f);
        Assert.Equal(new[] { 0f, 0f, 0f }, chart.rounds.Select(r => r.currTexture.fillAmount));

        // Player data is cleared so the slider starts from a known state.
        PlayerBasicData.instance.CleanWorld();
        MainSlideUIObj slide = Make<MainSlideUIObj>("slide");
        (slide.expSlider, slide.expLabel, slide.levelSliderCurve) = (Make<UISlider>("bar", slide.transform), Make<UILabel>("exp", slide.transform), AnimationCurve.EaseInOut(0, 0, 1, 1));
        (slide.fore, slide.backg) = (Make<UITexture>("fore", slide.transform), Make<UITexture>("back", slide.transform));
        // InitObj(1, 10) arrives 0.3 s into the Refresh(5, 10) animation. After a second the
        // slider shows 1/10 = 0.1 and the label reads "1/10", so the InitObj values win.
        slide.Refresh(5, 10);
        Wait(0.3f);
        slide.InitObj(1, 10);
        Wait(1);
        Assert.Equal((0.1f, "1/10"), (slide.expSlider.value, slide.expLabel.text));

        UIAddCountLabel count = Make<UIAddCountLabel>("count");
        count.label = count.gameObject.AddComponent<UILabel>();
        count.ts = count.gameObject.AddComponent<TweenScale>();
        count.ta = count.gameObject.AddComponent<TweenAlpha>();
        // The alpha tween lasts 2 s, longer than the 1.7 s of waits before OnTAFinishShow is
        // called by hand. So it does not finish on its own before that call.
        count.ta.duration = 2;
        count.AddValue(10);
        Wait(0.2f);
        // 0.2 s after adding 10, the label is still counting up and does not yet read +10.
        Assert.NotEqual("+10", count.label.text);
        Wait(0.5f);
        // Adding 5 while the label is still showing accumulates, giving +15.
        count.AddValue(5);
        Wait(1);
        Assert.Equal("+15", count.label.text);
        // Finishing the show resets the running total, so the next add of 3 displays +3.
        count.OnTAFinishShow();
        count.AddValue(3);
        Wait(1);
        Assert.Equal("+3", count.label.text);

        int finished = 0;
        TweenAlpha t1 = Make<TweenAlpha>("t1"), t2 = Make<TweenAlpha>("t2"), t3 = Make<TweenAlpha>("t3");
        (t1.duration, t2.duration) = (0.2f, 0.5f);
        // t3 is inactive, yet the group below still finishes. So an inactive tween does not hold
        // the group back.
        t3.gameObject.SetActive(false);
        TweenGroup group = new TweenGroup(() => finished++);
        foreach (UITweener t in new UITweener[] { t1, t2, t3 }) group.AddTween(t);
        group.Start();
        Wait(0.3f);
        // At 0.3 s the 0.5 s tween is still running, so the group callback has not fired.
        Assert.Equal(0, finished);
        Wait(0.5f);
        // Once the longest tween ends, the callback fires exactly once.
        Assert.Equal(1, finished);
        // A group with no tweens runs its callback as soon as Start is called.
        new TweenGroup(() => finished++).Start();
        Assert.Equal(2, finished);
    }

    [Fact]
    public void TextureShrinksOnAWorkerThread()
    {
        Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1);
        // A 10 × 5 image whose left five columns are red and right five are blue on every row.
        Color[] pixels = Enumerable.Range(0, 50).Select(i => i % 10 < 5 ? red : blue).ToArray();
        TextureGZip.TextureGZipCallBack? got = null;
        TextureGZip.Instance.AddGZIPTexture2D(pixels, 10, 5, r => got = r);
        // Pumps frames, up to 300 of them with 5 ms sleeps, so the worker's result can be
        // delivered to the callback during a frame.
        for (int i = 0; i < 300 && got == null; i++)
        {
            Engine.Frame(0.01f);
            System.Threading.Thread.Sleep(5);
        }
        TextureGZip.Instance.Close();
        Assert.True(got.HasValue);
        // Each size is half the one before, with integer division: 10 × 5 becomes 5 × 2, then 2 ×
        // 1.
        Assert.Equal((5, 2, 2, 1), (got.Value.t2d1W, got.Value.t2d1H, got.Value.t2d2W, got.Value.t2d2H));
        // In the 5 × 2 result, index 0 is the left column of row 0 (red), and index 9 is the right
        // column of row 1 (blue).
        Assert.Equal((red, blue), (got.Value.t2d1Color[0], got.Value.t2d1Color[9]));
        Assert.Equal(new[] { red, blue }, got.Value.t2d2Color);
    }

    /// <summary>
    /// Adds up each triangle's area from the absolute cross product halved. Winding does not change
    /// the result, and each triple of indices is one triangle.
    /// </summary>
    static float Area(Vector2[] p, int[] tri)
    {
        float sum = 0;
        for (int i = 0; i < tri.Length; i += 3)
        {
            Vector2 a = p[tri[i]], b = p[tri[i + 1]], c = p[tri[i + 2]];
            sum += Math.Abs((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2;
        }
        return sum;
    }

    [Fact]
    public void PolygonsAreCutIntoTrianglesCoveringThem()
    {
        // An L-shaped polygon: a 2 × 2 square minus a 1 × 1 corner, area 3.
        Vector2[] l = { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(1, 1), new Vector2(1, 2), new Vector2(0, 2) };
        int[] tri = new Triangulator(l).Triangulate();
        // Six vertices give 6 − 2 = 4 triangles, which is 12 indices.
        Assert.Equal(12, tri.Length);
        Assert.Equal(3f, Area(l, tri), 3);
        // Reversing the vertex order must still cover the same area.
        Assert.Equal(3f, Area(l.Reverse().ToArray(), new Triangulator(l.Reverse().ToArray()).Triangulate()), 3);
        // Two points form no polygon and give no triangles.
        Assert.Empty(new Triangulator(l.Take(2).ToArray()).Triangulate());
        PolygonDrawer drawer = Make<PolygonDrawer>("poly");
        drawer.material = new Material();
        // The drawer reads its vertices from child transforms placed at the polygon's points.
        drawer.vertices = l.Select(p => { Transform t = new GameObject("v").transform; t.SetParent(drawer.transform); t.localPosition = p; return t; }).ToArray();
        Wait(0.1f);
        Mesh mesh = drawer.GetComponent<MeshFilter>().mesh;
        Assert.Equal(6, mesh.vertices.Length);
        Assert.Equal(3f, Area(l, mesh.triangles), 3);
        Assert.NotNull(drawer.GetComponent<MeshRenderer>().material);
        // The mesh read a frame earlier is expected to be destroyed now. Unity objects compare
        // false once destroyed.
        Wait(0.1f);
        Assert.False(mesh);
    }

    [Fact]
    public void XmlPathsWalkNodesAndLists()
    {
        XMLNode root = new XMLNode(), first = new XMLNode(), second = new XMLNode();
        first["name"] = "a";
        second["name"] = "b";
        XMLNodeList items = new XMLNodeList();
        // The two Push results sum to 3, which fits each returning the list's new count: 1, then
        // 2.
        Assert.Equal(2, items.Push(first) + items.Push(second) - 1);
        root["items"] = items;
        root["title"] = "t";
        root["first"] = first;
        Assert.Equal("t", root.GetValue("title"));
        // Paths use > between keys, and a numeric segment indexes into a node list. A missing key
        // gives null.
        Assert.Equal("a", root.GetValue("first>name"));
        Assert.Same(items, root.GetNodeList("items"));
        Assert.Same(second, root.GetNode("items>1"));
        Assert.Equal("a", root.GetValue("items>0>name"));
        Assert.Null(root.GetValue("missing"));
        // Pop returns the last pushed node and leaves one behind.
        Assert.Same(second, items.Pop());
        Assert.Single(items);
    }

    [Fact]
    public void SystemTimeFlagsAClockSetBack()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // A saved time 1000 s ahead of now makes the device clock look set back, so the time is
        // flagged as not legal.
        PlayerPrefs.SetString("SystemTime.bytm", (now + 1000).ToString());
        Assert.False(SystemTime.Instance.GetTimeLegal());
        SystemTime.Instance.CloseTimeError();
        Assert.True(SystemTime.Instance.GetTimeLegal());
        // With isOnLile false, systemCurrTime follows the device clock, within ±2 s.
        SystemTime.Instance.isOnLile = false;
        Assert.InRange(SystemTime.Instance.systemCurrTime, now - 2, now + 2);
        SystemTime.Instance.isOnLile = true;
        // Once running with isOnLile true, the time advances on its own: after 3.1 s it is 2 to 5
        // s past now. The saved value is rewritten to lie between now + 1 and the current time.
        SystemTime.Instance.OpenTime();
        Wait(3.1f);
        Assert.InRange(SystemTime.Instance.systemCurrTime, now + 2, now + 5);
        Assert.InRange(long.Parse(PlayerPrefs.GetString("SystemTime.bytm")), now + 1, SystemTime.Instance.systemCurrTime);
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(SystemTime.Instance.systemCurrTime).LocalDateTime, SystemTime.Instance.GetNowSystemDateTime());
        SystemTime.Instance.Close();
    }

    [Fact]
    public void OnScreenLogKeepsTheLastTenLines()
    {
        AndDebug log = Make<AndDebug>("log");
        log.label = log.gameObject.AddComponent<UILabel>();
        // Twelve Debug lines plus one enabled SimpleDebug line make 13 entries; the disabled call
        // logs nothing. Keeping the last 10 leaves line3 to line11 and then simple 1. Each entry
        // reads as message, colon, log type.
        for (int i = 0; i < 12; i++) Debug.Log("line" + i);
        SimpleDebug.isEnable = false;
        SimpleDebug.Log("hidden");
        SimpleDebug.isEnable = true;
        SimpleDebug.Log("simple {0}", 1);
        string[] lines = log.label.text.TrimEnd('\n').Split('\n');
        Assert.Equal(10, lines.Length);
        Assert.Equal("line3: Log", lines[0]);
        Assert.Equal("simple 1: Log", lines[9]);
    }

    [Fact]
    public void RenderersFollowTheirPanelClipDepthAndSort()
    {
        UIRoot root = Make<UIRoot>("root");
        UIPanel panel = Make<UIPanel>("panel", root.transform);
        (panel.baseClipRegion, panel.depth) = (new Vector4(0, 0, 400, 300), 5);
        RenderClipper clip = Make<RenderClipper>("clip", panel.transform);
        clip.targetPanel = panel;
        MeshRenderer mesh = Make<MeshRenderer>("mesh", clip.transform);
        mesh.sharedMaterial = new Material();
        clip.Refresh();
        Vector4 area = mesh.material.GetVector("_Area");
        // The clip is 400 × 300. The expected left edge is −200/360, written as −400/720, and the
        // top edge is 150/360.
        Assert.Equal(-400f / 720, area.x, 4);
        Assert.Equal(150f / 360, area.w, 4);
        // This renderer is added after Refresh; only the first renderer's area is checked.
        Make<MeshRenderer>("late", clip.transform).sharedMaterial = new Material();
        // Moving the panel by 0.5 shifts the area's x by exactly 0.5.
        panel.transform.localPosition = new Vector3(0.5f, 0);
        Wait(0.1f);
        Assert.Equal(0.5f - 400f / 720, mesh.material.GetVector("_Area").x, 4);

        UISprite widget = Make<UISprite>("widget", panel.transform);
        RenderDepthSetting depth = Make<RenderDepthSetting>("depth", widget.transform);
        depth.widget = widget;
        depth.addQue = 2;
        MeshRenderer child = Make<MeshRenderer>("child", depth.transform);
        child.sharedMaterial = new Material();
        MeshRenderer sorted = Make<MeshRenderer>("sorted", panel.transform);
        sorted.sharedMaterial = new Material();
        UISort sort = sorted.gameObject.AddComponent<UISort>();
        sort.wiget = widget;
        Wait(0.1f);
        // At panel depth 5 the child under the depth setting gets queue 3008, and the renderer
        // sorted against the same widget gets 3007.
        Assert.Equal(3008, child.material.renderQueue);
        Assert.Equal(3007, sorted.material.renderQueue);
        // Raising the panel depth by 2 raises the child's queue by 2, to 3010.
        panel.depth = 7;
        Wait(0.1f);
        Assert.Equal(3010, child.material.renderQueue);
    }

    [Fact]
    public void ParticleEffectsGoBackToThePoolWhenDone()
    {
        GameObject prefab = new GameObject("fx");
        prefab.AddComponent<CALVITRAParticleSystemPoolObject>();
        Make<ParticleSystem>("ps", prefab.transform);
        // The prefab stays inactive so the pool hands out instances that it activates itself.
        prefab.SetActive(false);
        IPoolObject fx = ObjectPoolManager.Instance.Acquire(prefab, null);
        ParticleSystem ps = fx.myTran.GetComponentInChildren<ParticleSystem>();
        Assert.True(ps.IsAlive());
        Wait(0.8f);
        // 0.8 s in, the effect is still playing and stays in use.
        Assert.True(fx.isUse);
        Wait(0.4f);
        // By 1.2 s it is released and deactivated. The next Acquire returns the same instance with
        // its particles playing again.
        Assert.False(fx.isUse || fx.myTran.gameObject.activeSelf);
        Assert.Same(fx, ObjectPoolManager.Instance.Acquire(prefab, null));
        Assert.True(ps.IsAlive());
    }

    [Fact]
    public void RandomNamesComeFromTheNameTables()
    {
        List<string> boys = Utility.ConfigDataManager.Instance.GetConfigDataDictionary<Excel2Json.BoysNameConfig>().Select(n => n.ChineseName).ToList();
        List<string> girls = Utility.ConfigDataManager.Instance.GetConfigDataDictionary<Excel2Json.GirlsNameConfig>().Select(n => n.ChineseName).ToList();
        for (int i = 0; i < 20; i++)
        {
            // true draws from the boys' table and false from the girls' table. Twenty draws each
            // must all come from the matching list.
            Assert.Contains(GenerateChineseWords.GetRandName(true), boys);
            Assert.Contains(GenerateChineseWords.GetRandName(false), girls);
        }
    }
}
