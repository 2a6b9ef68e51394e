/*
 * Creates the game's object tree in code and fills the fields that panels and controllers read.
 * Build first makes the inactive template holder, then the audio objects, then an inactive UIRoot
 * that the section builders (map, start screen, popups) fill, and only then activates that root.
 * Small helpers make a GameObject, add a component, set its text, sprite, grid spacing or tween,
 * and wire clicks through UIEventListener. The static pre field is shared state: every template is
 * parented to it, so Build must set it before any section builder runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// Builds in code the scene the first commit ships without: the objects and references a Unity scene file would hold.
/// </summary>
public static class SceneBuilder
{
    // Inactive holder of the prefab templates: the pools and RandomMoveControler clone them.
    static Transform pre;

    public static void Build(Transform holder)
    {
        // Set first because Flyer, BuildStart, BuildPopups and BuildMap all put their templates
        // under it; inactive, so the templates are never shown or run themselves.
        pre = Go("Prefabs", holder, 0, 0, false).transform;
        Add<AudioManager>("AudioManager", holder);
        holder.gameObject.AddComponent<TestAudion>();
        // Built inactive so every reference is set before the first Awake, as a loaded scene is.
        GameObject root = Go("UIRoot", null, 0, 0, false);
        root.AddComponent<UIRoot>();
        // The map is built before the start screen because StartPanel is handed this
        // BoxMapManager.
        BoxMapManager map = BuildMap(root.transform);
        BuildStart(root.transform, map);
        BuildPopups(root.transform);
        // The backdrop starts hidden; UIManager places it under panels that ask for it.
        BackgroundPanel bg = Add<BackgroundPanel>("BackgroundPanel", root.transform, 0, 0, false);
        bg.uipanel = bg.gameObject.AddComponent<UIPanel>();
        Click(bg.gameObject, bg.ClickObjcet);
        // Made active on holder, so UIManager.Instance finds this object through FindObjectOfType
        // instead of making a new one.
        Add<UIManager>("UIManager", holder).backgroundPanel = bg;
        Flyer(root.transform, "GetTreasure", (int)RandomMoveControler.MoveType.GetTreasure, "exp");
        Flyer(root.transform, "ElixirGet", (int)RandomMoveControler.MoveType.ElixirGet, "icon_ys1");
        // Children built with active false stay hidden after this; only their own code shows them.
        root.SetActive(true);
    }

    static AnimationCurve Curve()
    {
        // A new curve each call, so components never share one curve object.
        return AnimationCurve.EaseInOut(0, 0, 1, 1);
    }

    static GameObject Go(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays is false, so the position set next is relative to the parent; a null
        // parent leaves the object at the scene root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        // Active state is set last; components added to an inactive object get no Awake until it
        // is activated.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, bool active = true) where T : Component
    {
        return Go(name, parent, x, y, active).AddComponent<T>();
    }

    static UILabel Label(string name, Transform parent, float x, float y, string text = "", int size = 24)
    {
        UILabel l = Add<UILabel>(name, parent, x, y);
        l.text = text;
        // Height equals the font size, so the label is one line tall.
        l.fontSize = size;
        l.height = size;
        return l;
    }

    static UISprite Sprite(string name, Transform parent, float x, float y, string sprite)
    {
        UISprite s = Add<UISprite>(name, parent, x, y);
        s.spriteName = sprite;
        return s;
    }

    static UIGrid Grid(string name, Transform parent, float x, float y, float w, float h, int perLine = 0)
    {
        UIGrid g = Add<UIGrid>(name, parent, x, y);
        g.cellWidth = w;
        g.cellHeight = h;
        g.maxPerLine = perLine;
        return g;
    }

    static void Click(GameObject go, System.Action handler)
    {
        // Assignment replaces any earlier click handler, and the clicked GameObject passed by NGUI
        // is dropped.
        UIEventListener.Get(go).onClick = g => handler();
    }

    // A button: a label with its text, wired as NGUI's inspector would.
    static GameObject Btn(string name, Transform parent, float x, float y, string text, System.Action handler)
    {
        // The clickable object is the label itself, which is why callers can read a UILabel back
        // from a button.
        GameObject go = Label(name, parent, x, y, text).gameObject;
        Click(go, handler);
        return go;
    }

    static T Tween<T>(GameObject go, float duration) where T : UITweener
    {
        T t = go.AddComponent<T>();
        t.duration = duration;
        // A UITweener plays while it is enabled, so it starts disabled and waits for its owner to
        // play it.
        t.enabled = false;
        return t;
    }

    static void Flyer(Transform root, string name, int id, string sprite)
    {
        RandomMoveControler r = Add<RandomMoveControler>(name, root);
        r.id = id;
        // The flyer's own transform serves as its root panel.
        r.rootPanel = r.transform;
        // The icon lives under the inactive holder as a template, not on screen.
        r.obj = Sprite(name + "Icon", pre, 0, 0, sprite).gameObject;
        r.ishaveBoom = true;
        r.boomrandomTime = new Vector2(0.2f, 0.4f);
        r.boomRandmRange = new Vector2(80, 160);
        r.moverandomTime = new Vector2(0.4f, 0.6f);
        r.moveRandmPoint = new Vector2(0, 140);
        r.boomCurve = Curve();
        r.moveCurve = Curve();
    }

    static void BuildStart(Transform root, BoxMapManager map)
    {
        // Start screen at x -1500 and map at x +1500, both off the centre of the root.
        StartPanel sp = Add<StartPanel>("StartPanel", root, -1500, 0);
        Transform t = sp.transform;
        sp.boxMapManager = map;
        sp.versionLabel = Label("versionLabel", t, 0, -600);
        // The start, quit and setting buttons are not kept in fields; they are reached only
        // through their click handlers.
        Btn("startBtn", t, 0, 0, "开始游戏", sp.OnClick_Start);
        sp.rankBtn = Btn("rankBtn", t, 0, -100, "排行榜", sp.OnClick_Rank);
        Btn("quitBtn", t, 0, -200, "退出游戏", sp.OnClick_Quit);
        Btn("settingBtn", t, 300, 600, "设置", sp.OnClick_Setting);
        Btn("aBtn", t, -300, 600, "A", sp.OnClick_A);
        sp.A = Go("A", t, -300, 540, false);
        sp.settingObj = Go("setting", t, 0, 520, false);
        sp.musicSlider = Add<UISlider>("musicSlider", sp.settingObj.transform);
        // The slider's onChange list calls OnChange_MusicSet whenever its value changes.
        EventDelegate.Add(sp.musicSlider.onChange, sp.OnChange_MusicSet);

        ChooseSavePanel cs = Add<ChooseSavePanel>("ChooseSavePanel", t, 0, 300, false);
        sp.chooseSavePanel = cs;
        cs.objs = new List<ChooseSaveUIObj>();
        // Three save slots stacked 110 apart downward: y 0, -110, -220. The whole slot starts that
        // save, and its delete button is a child.
        for (int i = 0; i < 3; i++)
        {
            ChooseSaveUIObj s = Add<ChooseSaveUIObj>("slot" + i, cs.transform, 0, -110 * i);
            s.timelabel = Label("timelabel", s.transform, -150, 0);
            s.levellabel = Label("levellabel", s.transform, 80, 0);
            s.destoryBtn = Btn("destoryBtn", s.transform, 280, 0, "删除", s.Click_Destory);
            Click(s.gameObject, s.Click_Start);
            cs.objs.Add(s);
        }

        RankPanel rp = Add<RankPanel>("RankPanel", t, 0, 0, false);
        sp.rankPanel = rp;
        // maxPerLine 1 gives a single column with rows 60 apart; Alphabetic sorting orders rows by
        // object name.
        rp.grid = Grid("grid", rp.transform, 0, 450, 0, 60, 1);
        rp.grid.sorting = UIGrid.Sorting.Alphabetic;
        // The rank row is a template under the holder, handed to RankPanel to clone.
        RankUIObj row = Add<RankUIObj>("rankRow", pre);
        row.ranklabel = Label("ranklabel", row.transform, -150, 0);
        row.timeLabel = Label("timeLabel", row.transform, 100, 0);
        rp.rankobj = row.gameObject;
        Btn("closeBtn", rp.transform, 0, -500, "关闭", rp.ClosePanel);
    }

    static void BuildPopups(Transform root)
    {
        PopupPanel pp = Add<PopupPanel>("PopupPanel", root);
        // The popup is a template; its award and tag labels both sit at its centre.
        PopupUIObj p = Add<PopupUIObj>("popup", pre);
        p.awardLabel = Label("award", p.transform, 0, 0);
        p.awardObj = p.awardLabel.gameObject;
        p.tagDes = Label("tag", p.transform, 0, 0);
        p.tagObj = p.tagDes.gameObject;
        // The popup rises to (0, 150) over 1.5 seconds.
        Tween<TweenPosition>(p.gameObject, 1.5f).to = new Vector3(0, 150);
        p.tweens = p.gameObject.AddComponent<UIPlayTween>();
        p.tweens.resetOnPlay = true;
        // EventDelegate calls TweenFinish on the popup by method name when the tweens finish.
        p.tweens.onFinished.Add(new EventDelegate(p, "TweenFinish"));
        pp.popupObj = p.gameObject;

        // The confirm and cancel box starts hidden.
        pp.popupMassage = Go("message", pp.transform, 0, 0, false);
        Transform m = pp.popupMassage.transform;
        pp.pmlabel = Label("pmlabel", m, 0, 80);
        // GetComponent works because Btn builds each button on a UILabel.
        pp.confrimlabel = Btn("confrimBtn", m, -120, -80, "确定", pp.Click_confrim).GetComponent<UILabel>();
        pp.cancellabel = Btn("cancelBtn", m, 120, -80, "取消", pp.Click_cancel).GetComponent<UILabel>();
    }

    static BoxMapManager BuildMap(Transform root)
    {
        BoxMapManager bm = Add<BoxMapManager>("BoxMap", root, 1500, 0);
        Transform m = bm.transform;
        bm.moveCurve = Curve();
        // Board cells (x, y) sit at (103x, 105y) from the bottom-left cell; the law grid's rows go on above it.
        bm.grid = Grid("board", m, -309, -600, 103, 105);
        Click(Go("tapArea", m, 0, -390), bm.OnTapClick);
        Btn("backBtn", m, -310, 610, "返回", bm.BackToStart_Click);
        bm.adAwardLetter = Btn("adLetter", m, 320, 610, "信", bm.Click_ADAwardsLetter);
        bm.btn_cleanMap = Btn("cleanMapBtn", m, 320, 550, "清理地图", bm.Click_CleanMap);
        bm.btn_auto = Btn("autoBtn", m, 320, 490, "自动", bm.Click_ChangeAuto);
        // The auto label is a child of the auto button, 30 units below it.
        bm.autoLabel = Label("autoLabel", bm.btn_auto.transform, 0, -30);
        bm.level1Obj = Go("level1", m, 0, 610);
        bm.level1StarsRoot = Go("stars", bm.level1Obj.transform, -250, 0);
        // Eleven stars 50 apart from a root at x -250, so they run from -250 to 250 across
        // level1Obj.
        for (int i = 0; i < 11; i++)
        {
            Sprite("star" + i, bm.level1StarsRoot.transform, 50 * i, 0, "star");
        }
        // Level 2's header sits at the same spot as level 1's and starts hidden.
        bm.level2Obj = Go("level2", m, 0, 610, false);
        bm.level2Label = Label("level2Label", bm.level2Obj.transform, -150, 0);
        bm.passTimeLevel2Label = Label("passTimeLabel", bm.level2Obj.transform, 100, 0);

        // Tile template: scale and alpha tweens of 0.3 seconds, an item child holding the
        // background sprite, texture, icon and particles, and the enemy as a sibling of item.
        BoxBasic tile = Add<BoxBasic>("tile", pre);
        Tween<TweenScale>(tile.gameObject, 0.3f);
        Tween<TweenAlpha>(tile.gameObject, 0.3f);
        tile.itemObj = Go("item", tile.transform);
        Transform it = tile.itemObj.transform;
        tile.sprite = Sprite("bg1", it, 0, 0, "box_bg");
        tile.bg1 = tile.sprite.gameObject;
        tile.bg2Color = Add<UITexture>("bg2", it);
        tile.bg2 = tile.bg2Color.gameObject;
        tile.ysSpr = Add<UISprite>("icon", it);
        tile.fx = Add<ParticleSystem>("fx", it);
        tile.enemyObj = Add<EnemyUIObj>("enemy", tile.transform);
        bm.obj = tile;

        // Trail template with a 0.3 second trail; created boxes move in 0.1 seconds.
        TrailRendererObj trail = Add<TrailRendererObj>("trail", pre);
        trail.tr = trail.gameObject.AddComponent<TrailRenderer>();
        trail.tr.time = 0.3f;
        bm.cbaS = new BoxMapManager.CreatBoxAnimationStruct { trailobj = trail, movetime = 0.1f };

        bm.propertiesPanel = Properties(m);
        bm.currPlaceObj = Place("PlaceUIObj", m, -100, 400);
        StoryPanel st = Add<StoryPanel>("StoryPanel", m, -340, 300);
        st.rot = Go("rot", st.transform).transform;
        // Story line template with font size 20, carrying the pool component.
        UILabel line = Label("storyLabel", pre, 0, 0, "", 20);
        line.gameObject.AddComponent<MonoBehaviourPoolBasic>();
        st.obj = line.gameObject;
        st.list = new List<UILabel>();
        st.curve = Curve();
        bm.storyPanel = st;
        GuidePanel gp = Add<GuidePanel>("GuidePanel", m);
        gp.objs = new List<GameObject>
        {
            Label("guide0", gp.transform, 0, -100, "点击棋盘，让元素落下").gameObject,
            Label("guide1", gp.transform, 0, -100, "点击相连的同色元素，吸收灵气").gameObject
        };
        // Both guide labels share one position and start hidden.
        gp.objs.ForEach(g => g.SetActive(false));
        bm.guidePanel = gp;
        bm.equipmentPanel = Equipment(m);
        bm.currElixirPanel = CurrElixir(m);

        NewElixirPanel ne = Add<NewElixirPanel>("NewElixirPanel", m, 0, 0, false);
        // Not selectable, so this elixir view gets no click handler.
        ne.elixirUiObj = Elixir("elixir", ne.transform, 0, 100, false);
        Btn("quitBtn", ne.transform, -120, -100, "放弃", ne.QuitBtn_Click);
        Btn("retainBtn", ne.transform, 120, -100, "保留", ne.RetainBtn_Click);

        NewPlacePanel np = Add<NewPlacePanel>("NewPlacePanel", m, 0, 0, false);
        np.newPlaceObj = Place("place", np.transform, -100, 100);
        Btn("useBtn", np.transform, -200, -100, "前往", np.Use_Click);
        Btn("quitBtn", np.transform, 0, -100, "放弃", np.QuitBtn_Click);
        Btn("retainBtn", np.transform, 200, -100, "保留", np.RetainBtn_Click);
        bm.newPlacePanel = np;

        EquipmentEachEffectPanel ef = Add<EquipmentEachEffectPanel>("EffectPanel", m, 0, 0, false);
        ef.sprite = Add<UISprite>("icon", ef.transform, 0, 60);
        ef.label = Label("des", ef.transform, 0, 0);
        Click(ef.gameObject, ef.OnBGClick);
        bm.equipmentEachEffectPanel = ef;

        bm.LuesPanel = Lues(m);
        return bm;
    }

    /// <summary>
    /// A box shows a texture background on itself, a value label 30 below reading "0", and an icon.
    /// </summary>
    static BoxUIObj Box(string name, Transform parent, float x, float y)
    {
        BoxUIObj b = Add<BoxUIObj>(name, parent, x, y);
        b.bg = b.gameObject.AddComponent<UITexture>();
        b.valueLabel = Label("value", b.transform, 0, -30, "0");
        b.iconSprite = Add<UISprite>("icon", b.transform);
        return b;
    }

    static PropertiesPanel Properties(Transform m)
    {
        PropertiesPanel pp = Add<PropertiesPanel>("PropertiesPanel", m, 0, 550);
        // Cells 120 wide; the five talent boxes, named talent1 to talent5, run from x -240 to 240
        // around the panel.
        pp.grid = Grid("grid", pp.transform, -240, 0, 120, 0);
        for (int i = 0; i < 5; i++)
        {
            Box("talent" + (i + 1), pp.grid.transform, 120 * i, 0);
        }
        pp.moveTime = 0.5f;
        pp.movecurve = Curve();
        MainSlideUIObj ls = Add<MainSlideUIObj>("levelSlider", pp.transform, 0, -60);
        ls.expSlider = Add<UISlider>("expSlider", ls.transform);
        ls.expSlider.thumb = Go("thumb", ls.expSlider.transform).transform;
        ls.fore = Add<UITexture>("fore", ls.expSlider.transform);
        ls.backg = Add<UITexture>("back", ls.expSlider.transform);
        ls.expLabel = Label("expLabel", ls.transform, 0, -30);
        // Two 4x4 textures named exp_bar and god_bar.
        ls.tex1 = new Texture2D(4, 4) { name = "exp_bar" };
        ls.tex2 = new Texture2D(4, 4) { name = "god_bar" };
        ls.levelSliderMoveTime = 0.5f;
        ls.levelSliderCurve = Curve();
        pp.levelSlider = ls;
        return pp;
    }

    static PlaceUIObj Place(string name, Transform parent, float x, float y)
    {
        PlaceUIObj o = Add<PlaceUIObj>(name, parent, x, y);
        Transform t = o.transform;
        o.name = Label("placeName", t, -150, 40);
        o.elixirLabel = Label("elixirLabel", t, -150, 0);
        o.luckLabel = Label("luckLabel", t, 0, 0);
        CircularChartManager c = Add<CircularChartManager>("chart", t, 300, 0);
        c.curve = Curve();
        c.movetime = 0.5f;
        c.rounds = new List<FollowRound>();
        // Six nested segments; each one's priorObj is the previous segment's texture, and the
        // first has none.
        for (int i = 0; i < 6; i++)
        {
            // Each segment sits inside the one before it, so the turns add up.
            FollowRound r = Add<FollowRound>("round" + i, i > 0 ? c.rounds[i - 1].transform : c.transform);
            r.currTexture = r.gameObject.AddComponent<UITexture>();
            r.priorObj = i > 0 ? c.rounds[i - 1].currTexture : null;
            c.rounds.Add(r);
        }
        o.cchart = c;
        o.evGrid = Grid("evGrid", t, -250, -50, 80, 0);
        // Six boxes 80 apart along the evGrid.
        for (int i = 0; i < 6; i++)
        {
            Box("ev" + i, o.evGrid.transform, 80 * i, 0);
        }
        return o;
    }

    // Empty cells named by their grid point: cell(x)(y), row y counted from the bottom.
    static List<EmptyBoxUIObj> Cells(Transform parent, float x, float y, int rows)
    {
        // Cells fill rows of EquipmentControler.wx, left to right and downward from the grid's
        // origin. Row index cy counts from the top, but the name uses rows - 1 - cy: with 3 rows,
        // the top row's cell at x index 1 is named cell12.
        UIGrid g = Grid("empties", parent, x, y, 103, 105, EquipmentControler.wx);
        List<EmptyBoxUIObj> list = new List<EmptyBoxUIObj>();
        for (int i = 0; i < rows * EquipmentControler.wx; i++)
        {
            int cx = i % EquipmentControler.wx, cy = i / EquipmentControler.wx;
            list.Add(Add<EmptyBoxUIObj>("cell" + cx + (rows - 1 - cy), g.transform, 103 * cx, -105 * cy));
        }
        return list;
    }

    static EquipmentPanel Equipment(Transform m)
    {
        EquipmentPanel ep = Add<EquipmentPanel>("EquipmentPanel", m);
        Transform t = ep.transform;
        ep.equipmentsPanel = Add<UIPanel>("equips", t);
        ep.equipGrid = Grid("grid", ep.equipmentsPanel.transform, -309, -75, 103, 105);
        // The origin is raised 105 per extra row, so the bottom row, cy = wy - 1, lands at y -75,
        // the same origin as equipGrid.
        ep.equipEmptys = Cells(ep.equipmentsPanel.transform, -309, -75 + 105 * (EquipmentControler.wy - 1), EquipmentControler.wy);

        // The bag starts at x -1500, off screen, and its tween starts there.
        ep.bagPanel = Add<UIPanel>("bag", t, -1500, 0);
        ep.tp = Tween<TweenPosition>(ep.bagPanel.gameObject, 0.3f);
        ep.tp.from = new Vector3(-1500, 0);
        ep.bagGrid = Grid("grid", ep.bagPanel.transform, -309, 250, 103, 105);
        // The same offset puts the bag's bottom row at y 250, matching bagGrid.
        ep.bagEmptys = Cells(ep.bagPanel.transform, -309, 250 + 105 * (EquipmentControler.bagwy - 1), EquipmentControler.bagwy);
        // The tag must exist in the project's tag settings, or Unity throws on this assignment.
        Label("discard", ep.bagPanel.transform, 0, 170, "拖到这里丢弃").tag = "EquipDestory";
        Btn("bagBtn", t, 320, 190, "背包", ep.BagStageChange_Click);

        ep.newequipPanel = Add<UIPanel>("newEquip", t, 0, 0, false);
        Transform n = ep.newequipPanel.transform;
        ep.equipPoint = Add<UIPlayTween>("equipPoint", n, -150, -450);
        // The new law's point scales up from half size.
        Tween<TweenScale>(ep.equipPoint.gameObject, 0.3f).from = Vector3.one * 0.5f;
        ep.guideOBJ = Label("guide", n, 0, -250, "拖动新法则放入法则栏或背包").gameObject;
        Btn("destoryBtn", n, 250, -450, "丢弃", ep.OnClick_Destory);

        // Piece-cell template with a sprite background, a collider and the drag controller; each
        // cell gets two arrows and two end arrows.
        EquipmentEachBoxUIObj cell = Add<EquipmentEachBoxUIObj>("pieceCell", pre);
        cell.bgSprite = cell.gameObject.AddComponent<UISprite>();
        cell.gameObject.AddComponent<BoxCollider>();
        cell.gameObject.AddComponent<EquipmentEachDragControler>();
        cell.sprite = Add<UISprite>("effect", cell.transform);
        for (int i = 0; i < 2; i++)
        {
            GameObject a = Go("arrow" + i, cell.transform);
            Sprite("spr", a.transform, 0, 40, "arrow");
            cell.normalArrows.Add(a);
            cell.endArrows.Add(Sprite("endArrow" + i, cell.transform, 0, 0, "endArrow").gameObject);
        }
        // The piece template refers to the cell template above for its cells.
        EquipmentUIObj piece = Add<EquipmentUIObj>("piece", pre);
        piece.eachBoxObj = cell.gameObject;
        ep.equipObj = piece.gameObject;
        return ep;
    }

    static ElixirUIObj Elixir(string name, Transform parent, float x, float y, bool selectable)
    {
        ElixirUIObj e = Add<ElixirUIObj>(name, parent, x, y);
        // Name, boxes and stars sit under allObj, which starts hidden.
        e.allObj = Go("all", e.transform, 0, 0, false);
        Transform a = e.allObj.transform;
        e.name = Label("elixirName", a, 0, 40);
        e.grid = Grid("grid", a, -100, 0, 50, 0);
        for (int i = 0; i < 5; i++)
        {
            Box("box" + i, e.grid.transform, 50 * i, 0);
        }
        e.stars = Add<UIStarsGridContorl>("stars", a, -50, -40);
        e.stars.grid = e.stars.gameObject.AddComponent<UIGrid>();
        e.stars.grid.cellWidth = 25;
        for (int i = 0; i < 5; i++)
        {
            Sprite("star" + i, e.stars.transform, 25 * i, 0, "star");
        }
        // The selection highlight scales to 1.1 and starts hidden.
        e.tween = Sprite("select", e.transform, 0, 0, "select").gameObject.AddComponent<TweenScale>();
        e.tween.to = Vector3.one * 1.1f;
        e.tween.gameObject.SetActive(false);
        if (selectable)
        {
            Click(e.gameObject, e.On_SelectClick);
        }
        return e;
    }

    static CurrElixirPanel CurrElixir(Transform m)
    {
        CurrElixirPanel ce = Add<CurrElixirPanel>("CurrElixirPanel", m, -560, 150);
        ce.gameObject.AddComponent<UIPanel>();
        // The panel slides between x -560 and -200 at y 150.
        ce.moveX = new Vector2Int(-560, -200);
        ce.tweenPosition = Tween<TweenPosition>(ce.gameObject, 0.3f);
        ce.tweenPosition.from = new Vector3(-560, 150);
        ce.tweenPosition.to = new Vector3(-200, 150);
        // One column with rows 120 apart: slots at y 0, -120, -240.
        ce.grid = Grid("grid", ce.transform, 0, 120, 0, 120, 1);
        ce.elixirUiObjs = new List<ElixirUIObj>();
        for (int i = 0; i < 3; i++)
        {
            ce.elixirUiObjs.Add(Elixir("slot" + i, ce.grid.transform, 0, -120 * i, true));
        }
        Btn("bagBtn", ce.transform, 230, 0, "灵草", ce.Btn_click);
        return ce;
    }

    static LuesPanel Lues(Transform m)
    {
        LuesPanel lp = Add<LuesPanel>("LuesPanel", m, 0, 0, false);
        Transform t = lp.transform;
        lp.des = Label("des", t, 0, 200);
        lp.maxValueLabel = Label("maxValueLabel", t, 0, -80);
        lp.objs = new List<BoxUIObj>();
        lp.doubleBtns = new List<GameObject>();
        // Index i maps to Click_Double i, so each x3 button sits under the talent box at the same
        // x.
        System.Action[] dbl = { lp.Click_Double0, lp.Click_Double1, lp.Click_Double2, lp.Click_Double3, lp.Click_Double4 };
        for (int i = 0; i < 5; i++)
        {
            lp.objs.Add(Box("talent" + (i + 1), t, -240 + 120 * i, 80));
            lp.doubleBtns.Add(Btn("double" + i, t, -240 + 120 * i, 0, "x3", dbl[i]));
        }
        // The reroll button has empty text; its label is kept in the next fields, along with a
        // UIButton added to it.
        GameObject rr = Btn("rerollBtn", t, -150, -180, "", lp.Click_Reroll);
        lp.rerollBtn = rr.AddComponent<UIButton>();
        lp.rerollLabel = rr.GetComponent<UILabel>();
        Btn("confirmBtn", t, 150, -180, "确定", lp.Click_Comfirm);
        lp.moveTime = 0.5f;
        lp.movecurve = Curve();
        return lp;
    }
}
