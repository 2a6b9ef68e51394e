/*
 * Runs the play board: wx columns of tiles held in maplist as [column][row] lists, mirrored by the
 * saved box list of the current data. A tap, the space key or the auto timer rolls chances for an
 * item, a place and an ad tile, then adds the place's ordinary tile. AddBox picks a column
 * weighted toward emptier ones, and the player's equipment controller works out the tile's path
 * before it lands. Clicking one tile or swapping two either flood-fills connected tiles of the
 * same type for removal or opens the matching panel, and each accepted action calls DayPass.
 * Removals schedule a delayed RefreshAllObj that closes the gaps, and while that timer runs,
 * animaing blocks further taps and clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class BoxMapManager : SingletonMonoBehaviour<BoxMapManager>
{
    [SerializeField]
    public LuesPanel LuesPanel;
    [SerializeField]
    public EquipmentPanel equipmentPanel;
    [SerializeField]
    public CurrElixirPanel currElixirPanel;
    [SerializeField]
    public NewPlacePanel newPlacePanel;
    [SerializeField]
    public EquipmentEachEffectPanel equipmentEachEffectPanel;
    [SerializeField]
    public StoryPanel storyPanel;
    [SerializeField]
    public GuidePanel guidePanel;
    [SerializeField]
    public PropertiesPanel propertiesPanel;
    [SerializeField]
    public PlaceUIObj currPlaceObj;
    [SerializeField]
    public UIGrid grid;
    [SerializeField]
    public BoxBasic obj;
    [SerializeField]
    public AnimationCurve moveCurve;
    public float moveTime = 0.3f;
    /// <summary>
    /// Indexed as maplist[column][row]. OpenPanel rebuilds it with one list per column, and
    /// GetBoxRound finds neighbours by treating a tile's x and y as these two indexes.
    /// </summary>
    [HideInInspector]
    public List<List<BoxBasic>> maplist;
    /// <summary>
    /// A new tile starts at height starty * (wy + y), above the grid, before MovePlay drops it;
    /// with wy 5 and y 0 that is 525.
    /// </summary>
    public float starty = 105;
    /// <summary>
    /// Per-tap chances rolled in OnTapClick: 3% for a map, 5% for an item, 0.5% for an ad tile.
    /// RemoveListBox also uses FIND_LUCK, scaled by the size of the combo.
    /// </summary>
    private const float FIND_MAP = 0.03f;
    private const float FIND_LUCK = 0.05f;
    private const float FIND_AD = 0.005f;
    public GameObject level1Obj;
    public GameObject level1StarsRoot;
    public GameObject level2Obj;
    public UILabel level2Label;
    public UILabel passTimeLevel2Label;
    /// <summary>
    /// Shared delay: new tiles start moving dytime after creation, removal animations are staggered
    /// across it, and board refreshes wait dytime + 0.3 seconds.
    /// </summary>
    private float dytime = 0.3f;
    /// <summary>
    /// Seconds between automatic taps while auto is on.
    /// </summary>
    private float automaxtime = 0.25f;

    /// <summary>
    /// Timers the board waits on before accepting input; only DelayToRefreshObj adds to this list.
    /// </summary>
    public static List<Timer> timers = new List<Timer>();

    public static int wy = 5;
    public static int wx = 7;

    /// <summary>
    /// True while any tracked timer is still registered with TimerManager. Finished timers are
    /// pruned during the scan, and i-- keeps the index on the element that shifts into the removed
    /// slot. The scan stops at the first live timer.
    /// </summary>
    public static bool animaing
    {
        get
        {
            for (int i = 0; i < timers.Count; i++)
            {
                if (TimerManager.Instance.IsContainTimer(timers[i]))
                {
                    return true;
                }
                else
                {
                    timers.RemoveAt(i);
                    i--;
                }
            }
            return false;
        }
    }
    public int currBoxCount
    {
        get
        {
            return PlayerDateConfig.currData.boxList.Count;
        }
    }
    /// <summary>
    /// Compares the total number of saved tiles with wx * wy, which is 35. It is a board-wide
    /// total, not a per-column limit.
    /// </summary>
    public bool isBoxFull
    {
        get
        {
            return currBoxCount >= wx * wy;
        }
    }

    public bool isHaveAD
    {
        get
        {
            for (int i = 0; i < PlayerDateConfig.currData.boxList.Count; i++)
            {
                if(PlayerDateConfig.currData.boxList[i].type == BoxType.AD)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public PlayerEntity player
    {
        get
        {
            return PlayerDateConfig.currData.playerEntity;
        }
    }
    public PlaceEntity place
    {
        get
        {
            return PlayerDateConfig.currData.placeEntity;
        }
    }
    private int GetSameTypeBoxCount(BoxType boxType)
    {
        int c = 0;
        foreach (var item in PlayerDateConfig.currData.boxList)
        {
            if (item.type == boxType)
            {
                c++;
            }
        }
        return c;
    }
    /// <summary>
    /// Subscribes once to game events. EnemyDie looks the enemy's tile up in maplist, so it relies
    /// on OpenPanel having built the board.
    /// </summary>
    private void Awake()
    {
        EventManager.Instance.AddEventListener(EventID.PlayerLevelUp, PlayerLevelUp);
        EventManager.Instance.AddEventListener(EventID.PlaceAlter, PlaceAlter);
        EventManager.Instance.AddEventListener(EventID.PlayerUseElixir, PlayerUseElixir);
        EventManager.Instance.AddEventListener(EventID.EnemyDie, EnemyDie);
    }
    /// <summary>
    /// Moves the board on screen and rebuilds the view from saved data. Saved entries whose column
    /// is outside 0..wx-1 are deleted from the save, and the rest are placed at their stored
    /// points. Each column is then sorted by row, and the panels are initialised. LuesPanel opens
    /// only when the saved lues data exists and has a level above zero.
    /// </summary>
    public void OpenPanel()
    {
        transform.localPosition = Vector3.zero;
        maplist = new List<List<BoxBasic>>();
        for (int i = 0; i < wx; i++)
        {
            maplist.Add(new List<BoxBasic>());
        }
        ObjectPoolManager.Instance.DormantPool(obj.name);
        for (int i = 0; i < PlayerDateConfig.currData.boxList.Count; i++)
        {
            if(PlayerDateConfig.currData.boxList[i].x < 0 || PlayerDateConfig.currData.boxList[i].x >= maplist.Count)
            {
                PlayerDateConfig.currData.boxList.RemoveAt(i);
                // Steps back so the entry shifted into this slot is not skipped.
                i--;
                continue;
            }
            CreatBox(PlayerDateConfig.currData.boxList[i], true);
        }
        for (int i = 0; i < wx; i++)
        {
            // CreatBox appends tiles in save order, so sorting by y makes each tile's list index
            // match its stored row.
            maplist[i].Sort((BoxBasic basic, BoxBasic boxBasic) => { return basic.y.CompareTo(boxBasic.y); });
        }
        for (int i = 0; i < wx; i++)
        {
            for (int j = 0; j < maplist[i].Count; j++)
            {
                Debug.Log(maplist[i][j].x + " / " + maplist[i][j].y);
            }
        }
        propertiesPanel.InitPanel();
        storyPanel.InitPanel();
        equipmentPanel.InitPanel();
        RefreshLevel();
        PlaceAlter();
        DayRefresh();
        InitADAwards();
        if(PlayerDateConfig.currData.luesData!=null && PlayerDateConfig.currData.luesData.level > 0)
        {
            LuesPanel.OpenPanel();
        }
        guidePanel.InitGuidePanel();
    }

    /// <summary>
    /// Hides the board by moving it 1500 units to the right instead of deactivating it, then
    /// switches auto tapping off.
    /// </summary>
    public void ClosePanel()
    {
        transform.localPosition = Vector3.right * 1500;
        CleanADAwards();
        guidePanel.ResetGuidePanel();
    }

    void Update()
    {
        // Space runs the same tap as OnTapClick; AutoUpdate then handles the timed taps.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            OnTapClick();
        }
        AutoUpdate();
    }
    void PlaceAlter(params object[] objects)
    {
        currPlaceObj.InitUIObj(place);
    }
    public void PlayerLevelUp(params object[] objs)
    {
        RefreshLevel();
        LuesPanel.OpenPanel();
    }

    public void PlayerUseElixir(params object[] objs)
    {
        propertiesPanel.RefreshPanel();
    }

    /// <summary>
    /// objs[0] is the dying EnemyEntity. If no tile holds it, the lookup returns null and
    /// RemoveOneBox returns without doing anything.
    /// </summary>
    private void EnemyDie(object[] objs)
    {
        RemoveOneBox(GetBoxUIobj(objs[0] as EnemyEntity));
        
    }

    /// <summary>
    /// At levels 1 to 11 the star view lights the first `level` children of the stars root, so
    /// level 3 shows children 0 to 2. Above 11 the second view shows level - 11 as the tier (level
    /// 14 reads 3) along with the pass time.
    /// </summary>
    private void RefreshLevel()
    {
        propertiesPanel.RefreshLevel();

        if (player.level <= 11)
        {
            level1Obj.SetActive(true);
            level2Obj.SetActive(false);
            for (int i = 0; i < level1StarsRoot.transform.childCount; i++)
            {
                level1StarsRoot.transform.GetChild(i).gameObject.SetActive((player.level > i));
            }
        }
        else
        {
            level1Obj.SetActive(false);
            level2Obj.SetActive(true);
            level2Label.text = (player.level-11) + "阶";
            passTimeLevel2Label.text = "成神日: " + GlobleHelper.ToTimeString(PlayerEntity.instanse.passTime);
        }
    }

    /// <summary>
    /// Hands each tile its column and current list index, so after removals the surviving tiles
    /// move to their compacted positions.
    /// </summary>
    public void RefreshAllObj()
    {
        for (int i = 0; i < maplist.Count; i++)
        {
            for (int j = 0; j < maplist[i].Count; j++)
            {
                maplist[i][j].RefreshPosion(i,j);
            }
        }
    }

    public void DayRefresh()
    {
        currPlaceObj.Refresh();
        propertiesPanel.RefreshLevel();
    }
    /// <summary>
    /// Does nothing while animating or when the board is full. The rolls are independent, and
    /// isBoxFull is checked again before each later one. An item counts only if GetItemEntity
    /// returns an Elixir or an Equipment. The ad tile needs the player above level 1 and no ad tile
    /// already on the board.
    /// </summary>
    public void OnTapClick()
    {
        if (animaing)
        {
            return;
        }
        if (isBoxFull)
        {
            return;
        }
        if (UnityEngine.Random.value < BoxMapManager.FIND_LUCK)
        {
           Itembasic ib = place.GetItemEntity(false);
           if (ib != null)
           {
               if (ib is Elixir)
               {
                   AddBox(BoxType.Elixir, ib);
               }
               else
               {
                   if (ib is Equipment)
                   {
                       AddBox(BoxType.Equipment, ib);
                   }
               }
           }
        }
        
        if (!isBoxFull && UnityEngine.Random.value < BoxMapManager.FIND_MAP)
        {
            PlaceEntity pe = new PlaceEntity();
            pe.InitPlaceEntity(player.level);
            AddBox(BoxType.Place, pe);
        }

        if (!isBoxFull && PlayerEntity.instanse.level > 1 && UnityEngine.Random.value < FIND_AD && !isHaveAD)
        {
            AddBox(BoxType.AD, null);
        }

        if (!isBoxFull)
        {
            // The current place supplies the type of the ordinary tile added on every tap that
            // still has room.
            AddBox(place.GetBoxId(), null);
        }

        GameDateManager.Instance.DayPass();
        //设置音乐
        AudioManager.Instance.PlayAudion("tap");
    }

    /// <summary>
    /// Picks the landing column by weight and wraps the payload in a BoxEntity. The equipment
    /// controller then returns the entities to show and fills the split and lost lists. The visible
    /// tile is created only when its trail animation ends, not during this call.
    /// </summary>
    public void AddBox(BoxType type, object boxobj)
    {
        int x = 0;

        // Column weights are (wy - tiles in column) * 5, so an empty column weighs 25 and a full
        // one 0.
        int[] xs = new int[wx];
        for (; x < maplist.Count; x++)
        {
            xs[x] = (wy - maplist[x].Count) * 5;
        }
        // x is reused here and now holds the chosen column index.
        x = GlobleHelper.GetWeightRandValueID(xs);

        BoxEntity bufB = new BoxEntity(type, boxobj);

        List<BoxEntity> splitboxs = new List<BoxEntity>();
        List<BoxEntity> lostboxs = new List<BoxEntity>();

        List<BoxEntity> showboxs  =  player.equipmentControler.CreatBox(bufB, x, splitboxs, lostboxs);

        // PlayerAnimation_CreatBox merges all three lists, and only membership in showboxs picks
        // which entities get a tile.
        PlayerAnimation_CreatBox(showboxs, splitboxs, lostboxs);
    }

    /// <summary>
    /// With setPoint true, the path used when restoring from the save, the entity keeps its stored
    /// point and the tile is placed directly at its row. Otherwise an elixir or equipment tile adds
    /// a story line, and the tile starts above the board at height starty * (wy + y). In both cases
    /// the tile is appended to its column and begins moving after dytime.
    /// </summary>
    public void CreatBox(BoxEntity entity, bool setPoint = false, int y = 0)
    {
        if (!setPoint)
        {
            switch (entity.type)
            {
                case BoxType.Place:
                    break;
                case BoxType.Elixir:
                    storyPanel.ShowRandStory(2, "一株" + entity.elixir.name);
                    break;
                case BoxType.Equipment:
                    // Equipment of rarity 5 or lower gets a plain line naming the current place;
                    // rarer equipment gets a random story.
                    if (entity.equipment.rare <= 5)
                    {
                        storyPanel.AddLabel("你在" + PlayerDateConfig.currData.placeEntity.placeName + "中领悟到一段" + entity.equipment.name, 20);
                    }
                    else
                    {
                        storyPanel.ShowRandStory(3, "一段" + entity.equipment.name);
                    }
                    break;
                default:
                    break;
            }
        }
        BoxBasic bufobj = ObjectPoolManager.Instance.Acquire(obj.gameObject, grid.transform) as BoxBasic;
        bufobj.transform.localPosition = new Vector3(grid.cellWidth * entity.x, setPoint ? grid.cellHeight * entity.y : starty *(wy + y));
        maplist[entity.x].Add(bufobj);
        // A new tile's row is the index it was just appended at, so a column that held 2 tiles
        // gives it row 2.
        entity.SetPoint(entity.x, setPoint ? entity.y : maplist[entity.x].Count - 1);
        bufobj.InitObj(entity);
        bufobj.OnShowAnimation(0, false);
        TimerManager.Instance.AddTimer(dytime, () => { bufobj.MovePlay(); });
    }

    /// <summary>
    /// Ignored while animating. Element and Null tiles remove their connected group of the same
    /// type, and elixirs pay out talent gains and disappear. Equipment and place tiles open their
    /// panels, which are handed giftvoid to remove the tile later. The ad tile offers a rewarded
    /// ad. Enemy and Becharge clicks still advance the day.
    /// </summary>
    public void OnClickBox(BoxBasic tap)
    {
        if (animaing)
        {
            return;
        }
        AudioManager.Instance.PlayAudion("boxClick");
        System.Action giftvoid = () =>
        {
            RemoveOneBox(tap);
        };
        switch (tap.type)
        {
            case BoxType.Wood:
            case BoxType.Fire:
            case BoxType.Earth:
            case BoxType.Metal:
            case BoxType.Water:
            case BoxType.Null:
                //消除
                    List<BoxBasic> nearestEnemy =  new List<BoxBasic>();
                    RemoveListBox(ExeBox(tap, nearestEnemy), nearestEnemy,tap.type);
                    DelayToRefreshObj();
                break;
            case BoxType.Elixir:
                Elixir e =  tap.bufobj as Elixir;
                string str = "";
                // For each talent the elixir raises, the text gains an entry and a flying icon is
                // launched. Its completion callback adds one to player.talents[id - 1]. Talent ids
                // are 1-based, matching propertiesPanel.boxes[id - 1], and sss is captured fresh
                // on each pass so every callback keeps its own id.
                for (int ss = 0; ss < e.talentIds.Count; ss++)
                {
                    str += GlobleHelper.GetTalentStr(e.talentIds[ss]) + " " + e.addCounts[ss] + "↑  ";
                    var sss = e.talentIds[ss];
                    RandomMoveControler.map[(int)RandomMoveControler.MoveType.ElixirGet].ShowAnimation(e.addCounts[ss], tap.transform.position, propertiesPanel.boxes[(int)sss - 1].transform,()=> { player.talents[sss-1]++; propertiesPanel.RefreshTalent(); AudioManager.Instance.PlayAudion("talentup"); }, "icon_ys" + sss);
                }
                RemoveOneBox(tap);
                storyPanel.AddLabel("元素认知提升：" + str, 20);
                break;
            case BoxType.Equipment:
                equipmentPanel.OpenNewEquipmentPanel((tap.bufobj as Equipment), giftvoid);
                break;
            case BoxType.Place:
                PlaceEntity pla = tap.bufobj as PlaceEntity;
                newPlacePanel.OpenPanel(pla, giftvoid);
                break;
            case BoxType.Enemy:
                break;
            case BoxType.Becharge:
                break;
            case BoxType.AD:
                // Confirming plays a rewarded ad. On success every element and Null tile is
                // cleared, the ad tile is removed, and three equipment tiles are added. Cancelling
                // removes the ad tile, and a failed ad leaves it where it is.
                PopupPanel.Instance.ShowPopupMassage("天道出现的巨大缝隙。\n观看一段广告能够迅速感悟大量法则\n(3个蓝色以上品质的法则)",
                    () =>
                    {
                        SDKManager.Instance.ShowRewardAd(() =>
                        {
                            List<BoxBasic> boxs = GetAllNormalTypeBoxUIObj();
                            RemoveListBox(boxs, null, BoxType.Null);
                            RemoveOneBox(tap);
                            for (int i = 0; i < 3; i++)
                            {
                                // By weight, the Equipment argument is 4 in 38 of 50 draws (76%),
                                // 5 in 20% and 6 in 4%.
                                int[] ints = new int[] { 0, 0, 0, 0, 38, 10, 2 };
                                Equipment eq = new Equipment(GlobleHelper.GetWeightRandValueID(ints));
                                AddBox(BoxType.Equipment, eq);
                            }
                            // 广告播放完成
                            currPlaceObj.Refresh();
                        }, (string err) =>
                        {
                            //广告播放失败
                        }, SDKManager.AD_GodHelp);
                    },
                    () =>
                    {
                        RemoveOneBox(tap);
                        PopupPanel.Instance.ShowPopup("天道缝隙闭合了");
                    }, "确定", "取消");
                break;
        }
        GameDateManager.Instance.DayPass();
    }

    /// <summary>
    /// Accepts null, so lookups that find no tile can be passed straight in. It removes the tile
    /// from the save and its column, hides it at once, and schedules a tracked refresh so the rest
    /// of the column closes the gap.
    /// </summary>
    private void RemoveOneBox(BoxBasic tap)
    {
        if (tap == null)
        {
            return;
        }
        PlayerDateConfig.currData.boxList.Remove(tap.info);
        maplist[tap.x].Remove(tap);
        tap.OnShowAnimation(0, true);
        DelayToRefreshObj();
    }

    /// <summary>
    /// Swaps the two tiles' slots in maplist using their current x and y, then calls SetID on both.
    /// The match check then starts from box1 as if it had been clicked.
    /// </summary>
    public void ChangeBoxPoint(BoxBasic box1,BoxBasic box2)
    {
        AudioManager.Instance.PlayAudion("boxClick");
        maplist[box1.x].RemoveAt(box1.y);
        maplist[box1.x].Insert(box1.y, box2);

        maplist[box2.x].RemoveAt(box2.y);
        maplist[box2.x].Insert(box2.y, box1);

        box1.SetID();
        box2.SetID();

        List<BoxBasic> nearestEnemy = new List<BoxBasic>();
        RemoveListBox(ExeBox(box1, nearestEnemy), nearestEnemy, box1.type);

        GameDateManager.Instance.DayPass();

        DelayToRefreshObj();
    }

    /// <summary>
    /// 将box是起点 返回消除红线的列表
    /// </summary>
    private List<BoxBasic> ExeBox(BoxBasic tap, List<BoxBasic> nearEnemy)
    {
        List<BoxBasic> eliminateBoxs = new List<BoxBasic>();
        if (tap.type < BoxType.TreeColorEnd)
        {
            GetBoxRound(tap, eliminateBoxs,nearEnemy);
        }
        return eliminateBoxs;
    }

    /// <summary>
    /// Adding the timer to timers keeps animaing true until the tiles have settled, so input waits
    /// for the refresh.
    /// </summary>
    private void DelayToRefreshObj()
    {
        timers.Add(TimerManager.Instance.AddTimer(dytime + 0.3f, () => { RefreshAllObj(); }));
    }

    /// <summary>
    /// Removes the tiles one by one, staggering their hide animations across dytime: with 4 tiles
    /// the delays are 0.075, 0.15, 0.225 and 0.3 seconds. Each tile typed above Null sends a reward
    /// that adds experience equal to the player's talent in that type. After endboxes.Count *
    /// dytime, a group of 3 or more element tiles may roll a bonus item.
    /// </summary>
    private void RemoveListBox(List<BoxBasic> endboxes, List<BoxBasic> nearEnemys,BoxType type)
    {
        EventManager.Instance.DispatchEvent(EventID.BoxCollect);
        for (int i = 0; i < endboxes.Count; i++)
        {
            PlayerDateConfig.currData.boxList.Remove(endboxes[i].info);
            maplist[endboxes[i].x].Remove(endboxes[i]);
            endboxes[i].OnShowAnimation((i + 1) * dytime / endboxes.Count, true);
            if (endboxes[i].type>BoxType.Null)
            {
                int bufType = (int)endboxes[i].type;
                RandomMoveControler.map[(int)RandomMoveControler.MoveType.GetTreasure].ShowAnimation(1, endboxes[i].transform.position, propertiesPanel.levelSlider.expSlider.thumb.transform, () => { player.AddExp(player.GetTalent(bufType)); propertiesPanel.RefreshLevel(); });
            }
        }

        TimerManager.Instance.AddTimer(endboxes.Count * dytime, () =>
        {
            if (endboxes.Count >= 3 && type > BoxType.Null && type < BoxType.TreeColorEnd)
            {
                
                // The bonus chance grows with the combo: 5 tiles give 0.05 * 3 = 15%.
                if (!isBoxFull && UnityEngine.Random.value < BoxMapManager.FIND_LUCK * (endboxes.Count - 2))
                {
                    if (place.treasureCount > 0)
                    {
                        Itembasic ib = place.GetItemEntity(false);
                        if (ib != null)
                        {
                            if (ib is Elixir)
                            {
                                AddBox(BoxType.Elixir, ib);
                            }
                            else
                            {
                                if (ib is Equipment)
                                {
                                    AddBox(BoxType.Equipment, ib);
                                }
                            }
                        }
                    }
                }
            }
        });
    }

    /// <summary>
    /// 消除逻辑核心算法
    /// </summary>
    private void GetBoxRound(BoxBasic box, List<BoxBasic> endboxes, List<BoxBasic> nearEnemys)
    {
        if (endboxes.Contains(box))
        {
            return;
        }
        endboxes.Add(box);
        int x = box.x;
        int y = box.y;
        //左
        if (x - 1 >= 0 && maplist[x - 1].Count > y)
        {
            if (maplist[x - 1][y].type == BoxType.Enemy && !nearEnemys.Contains(maplist[x - 1][y]))
            {
                nearEnemys.Add(maplist[x - 1][y]);
            }
            if (maplist[x - 1][y].type == box.type)
            {
                GetBoxRound(maplist[x - 1][y], endboxes, nearEnemys);
            }
        }
        //右
        if (x + 1 < maplist.Count && maplist[x + 1].Count > y)
        {
            if (maplist[x + 1][y].type == BoxType.Enemy && !nearEnemys.Contains(maplist[x + 1][y]))
            {
                nearEnemys.Add(maplist[x + 1][y]);
            }
            if (maplist[x + 1][y].type == box.type)
            {
                GetBoxRound(maplist[x + 1][y], endboxes, nearEnemys);
            }
        }
        //上

        if (y - 1 >= 0 && maplist[x].Count > y - 1)
        {
            if (maplist[x][y - 1].type == BoxType.Enemy && !nearEnemys.Contains(maplist[x][y-1]))
            {
                nearEnemys.Add(maplist[x][y - 1]);
            }
            if (maplist[x][y - 1].type == box.type)
            {
                GetBoxRound(maplist[x][y - 1], endboxes, nearEnemys);
            }
        }

        //下
        if (maplist[x].Count > y + 1)
        {
            if (maplist[x][y + 1].type == BoxType.Enemy && !nearEnemys.Contains(maplist[x][y + 1]))
            {
                nearEnemys.Add(maplist[x][y + 1]);
            }
            if (maplist[x][y + 1].type == box.type)
            {
                GetBoxRound(maplist[x][y + 1], endboxes, nearEnemys);
            }
        }
    }
    /// <summary>
    /// Linear scans of the board; each returns null when no tile matches.
    /// </summary>
    public BoxBasic GetBoxUIobj(BoxEntity boxEntity)
    {
        for (int i = 0; i < maplist.Count; i++)
        {
            for (int j = 0; j < maplist[i].Count; j++)
            {
                if (maplist[i][j].info == boxEntity)
                {
                    return maplist[i][j];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns null when the column or the row lies beyond the board's current extent.
    /// </summary>
    public BoxBasic GetBoxUIobj(int x, int y)
    {
        if (maplist.Count > x && maplist[x].Count > y)
        {
            return maplist[x][y];
        }
        return null;
    }
    public BoxBasic GetBoxUIobj(EnemyEntity enemy)
    {
        for (int i = 0; i < maplist.Count; i++)
        {
            for (int j = 0; j < maplist[i].Count; j++)
            {
                if (maplist[i][j].info.enemy == enemy)
                {
                    return maplist[i][j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every tile typed below TreeColorEnd, the same set of types that ExeBox can match.
    /// </summary>
    public List<BoxBasic> GetAllNormalTypeBoxUIObj()
    {
        List<BoxBasic> nl = new List<BoxBasic>();
        for (int i = 0; i < maplist.Count; i++)
        {
            for (int j = 0; j < maplist[i].Count; j++)
            {
                if (maplist[i][j].type < BoxType.TreeColorEnd)
                {
                    nl.Add(maplist[i][j]);
                }
            }
        }
        return nl;
    }

    /// <summary>
    /// trailobj is the pooled trail prefab, and movetime is seconds per cross step. An entity with
    /// startCrossStep 3 and movetime 0.1 launches after 0.3 seconds.
    /// </summary>
    [System.Serializable]
    public struct CreatBoxAnimationStruct
    {
        public TrailRendererObj trailobj;
        public float movetime;
    }
    public CreatBoxAnimationStruct cbaS;
    /// <summary>
    /// Launches a trail for each entity after startCrossStep * movetime. Entities in showboxs
    /// become tiles through CreatBox when their trail ends, dropping from a height offset by the
    /// last cross point's y. Absorbed entities instead grant twice their talent as experience, and
    /// the rest only play the trail.
    /// </summary>
    public void PlayerAnimation_CreatBox(List<BoxEntity> showboxs, List<BoxEntity> splitboxs,List<BoxEntity> lostboxs)
    {
        List<TrailRendererObj> trailObjs = new List<TrailRendererObj>();
        List<BoxEntity> bs = new List<BoxEntity>(showboxs);
        bs.AddRange(splitboxs);
        bs.AddRange(lostboxs);
        float mvt = cbaS.movetime;
        foreach (var item in bs)
        {
            BoxEntity bufb = item;
            TimerManager.Instance.AddTimer(item.startCrossStep * mvt, () => {
                TrailRendererObj tro = ObjectPoolManager.Instance.Acquire(cbaS.trailobj.gameObject, equipmentPanel.equipGrid.transform) as TrailRendererObj;
                if (showboxs.Contains(bufb))
                {
                    tro.StartMove(bufb.crossType, bufb.crossPoints, item.startCrossStep, () => {
                        CreatBox(bufb, false, bufb.crossPoints[bufb.crossPoints.Count - 1].y);
                    });
                }
                else if (bufb.isAbsorb)
                {
                    int x = (int)bufb.type;
                    tro.StartMove(bufb.crossType, bufb.crossPoints, item.startCrossStep, () =>
                    {
                        RandomMoveControler.map[(int)RandomMoveControler.MoveType.GetTreasure].ShowAnimation(1, tro.transform.position, propertiesPanel.levelSlider.expSlider.thumb.transform, () => { player.AddExp(player.GetTalent(x) * 2); propertiesPanel.RefreshLevel(); });
                    });
                }
                else
                {
                    tro.StartMove(bufb.crossType, bufb.crossPoints, item.startCrossStep, null);
                }
            }
                );
        }
    }


    /// <summary>
    /// Saves the current data before leaving the board for the start panel.
    /// </summary>
    public void BackToStart_Click()
    {
        PlayerDateConfig.currData.Save();
        ClosePanel();
        StartPanel.Instance.OpenPanel();
    }


    //广告奖励

    public UnityEngine.GameObject adAwardLetter;

    public GameObject btn_cleanMap;

    public GameObject btn_auto;
    public UILabel autoLabel;

    /// <summary>
    /// Time accumulated since the last automatic tap.
    /// </summary>
    private float autotime;

    /// <summary>
    /// The setter updates the on/off label on every assignment.
    /// </summary>
    private bool auto
    {
        get
        {
            return _auto;
        }
        set
        {
            _auto = value;
            RefreshAutoBtn();
        }
    }

    private bool _auto;

    /// <summary>
    /// Pauses automatic tapping without changing auto.
    /// </summary>
    public bool stopAuto;

    private void InitADAwards()
    {
        auto = false;
        RefreshADAwardLetter();
    }
    /// <summary>
    /// Adds frame time and taps once the total passes automaxtime, roughly four taps a second at
    /// 0.25. OnTapClick's own animating and full checks still apply.
    /// </summary>
    private void AutoUpdate()
    {
        if (auto && !stopAuto)
        {
            autotime += Time.deltaTime;
            if (autotime > automaxtime)
            {
                autotime = 0;
                OnTapClick();
            }
        }
    }
    private void CleanADAwards()
    {
        auto = false;
    }
    /// <summary>
    /// The letter shows while a reached milestone (5 or 15 ads watched) has an unclaimed award,
    /// checking the 5-ad milestone first. The clean-map button appears from 5 ads watched, the auto
    /// button from 15.
    /// </summary>
    public void RefreshADAwardLetter()
    {
        if (PlayerBasicData.instance.adShowTotal >= ADONLUCK_1 && !PlayerBasicData.instance.ADAward1)
        {
            adAwardLetter.SetActive(true);
        }
        else if (PlayerBasicData.instance.adShowTotal >= ADONLUCK_2 && !PlayerBasicData.instance.ADAward2)
        {
            adAwardLetter.SetActive(true);
        }
        else
        {
            adAwardLetter.SetActive(false);
        }
        btn_cleanMap.SetActive(PlayerBasicData.instance.adShowTotal >= ADONLUCK_1);
        btn_auto.SetActive(PlayerBasicData.instance.adShowTotal >= ADONLUCK_2);
    }

    private void RefreshAutoBtn()
    {
        autoLabel.text = auto ? "on" : "off";
    }

    const int ADONLUCK_1 = 5;
    const int ADONLUCK_2 = 15;
    /// <summary>
    /// Each click claims one award, the 5-ad award before the 15-ad one, then refreshes the letter
    /// and the buttons.
    /// </summary>
    public void Click_ADAwardsLetter()
    {
        if (PlayerBasicData.instance.adShowTotal >= ADONLUCK_1 && !PlayerBasicData.instance.ADAward1)
        {
            PlayerBasicData.instance.ADAward1 = true;
            PopupPanel.Instance.ShowPopupMassage("为了感谢您对游戏的支持\n我为您偷偷制作了一个一键清除低级地图（紫色以下）的快捷键\n请查收~",null,null,"确定","取消");
            RefreshADAwardLetter();
        }
        else if (PlayerBasicData.instance.adShowTotal >= ADONLUCK_2 && !PlayerBasicData.instance.ADAward2)
        {
            PlayerBasicData.instance.ADAward2 = true;
            PopupPanel.Instance.ShowPopupMassage("为了感谢您对游戏的大力支持！\n我又为您偷偷制作了一个自动按钮\n请查收~", null, null, "确定", "取消");
            RefreshADAwardLetter();
        }
    }

    /// <summary>
    /// Removes every place tile whose goodPlaceLevel is under 4, collecting all matches before
    /// removing any.
    /// </summary>
    public void Click_CleanMap()
    {
        if(PlayerBasicData.instance.adShowTotal >= ADONLUCK_1)
        {
            List<BoxEntity> ls = new List<BoxEntity>();
            for (int i = 0; i < PlayerBasicData.instance.boxList.Count; i++)
            {
                if (PlayerBasicData.instance.boxList[i].type == BoxType.Place && PlayerBasicData.instance.boxList[i].place.goodPlaceLevel < 4)
                {
                    ls.Add(PlayerBasicData.instance.boxList[i]);
                }
            }
            for (int i = 0; i < ls.Count; i++)
            {
                RemoveOneBox(GetBoxUIobj(ls[i]));
            }
        }
    }

    /// <summary>
    /// Toggles auto tapping once at least 5 ads have been watched.
    /// </summary>
    public void Click_ChangeAuto()
    {
        if (PlayerBasicData.instance.adShowTotal >= ADONLUCK_1)
        {
            auto = !auto;
        }
    }
}
