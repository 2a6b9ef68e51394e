/*
 * Shows one pooled grid cell for a BoxEntity, either as an enemy view or as an item icon coloured
 * by its type and rarity. InitObj binds the entity and builds the visuals. RefreshPosion stores a
 * new grid coordinate, and if it changed, a coroutine eases the cell to the matching grid slot
 * using BoxMapManager's curve and duration. OnShowAnimation plays a scale-and-fade tween in or
 * out; the fade-out blocks clicks and, when the alpha tween ends, returns the object to
 * ObjectPoolManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class BoxBasic : MonoBehaviourPoolBasic
{
    public UISprite sprite;
    public UISprite ysSpr;
    public ParticleSystem fx;
    /// <summary>
    /// Every coordinate and payload property reads through this field, so InitObj must run before
    /// x, y, type or bufobj are used.
    /// </summary>
    public BoxEntity info;

    //item
    public GameObject itemObj;

    //enemy
    public EnemyUIObj enemyObj;

    //bg
    public GameObject bg1;
    public GameObject bg2;
    public UITexture bg2Color;

    public BoxType type
    {
        get
        {
            return info.type;
        }
    }

    public int x
    {
        get
        {
            return info.x;
        }
        set
        {
            info.x = value;
        }
    }

    public int y
    {
        get
        {
            return info.y;
        }
        set
        {
            info.y = value;
        }
    }

    /// <summary>
    /// Gives the payload field that matches type; for any other type the getter returns null and
    /// the setter does nothing. The setter casts, so a value of the wrong class for the current
    /// type throws InvalidCastException.
    /// </summary>
    public object bufobj
    {
        get
        {
            switch (type)
            {
                case BoxType.Elixir:
                    return info.elixir;
                case BoxType.Equipment:
                    return info.equipment;
                case BoxType.Place:
                    return info.place;

            }
            return null;
        }
        set
        {
            switch (type)
            {
                case BoxType.Elixir:
                info.elixir = (Elixir) value;
                break;
                case BoxType.Equipment:
                info.equipment = (Equipment)value;
                break;
                case BoxType.Place:
                info.place = (PlaceEntity)value;
                break;

            }
        }
    }

    /// <summary>
    /// Scans the whole map for this object: the outer index becomes x and the inner index y. If the
    /// object appears nowhere, x and y keep their old values; if it appears twice, the last match
    /// wins.
    /// </summary>
    public void SetID()
    {

        for (int i = 0; i < BoxMapManager.Instance.maplist.Count; i++)
        {
            for (int j = 0; j < BoxMapManager.Instance.maplist[i].Count; j++)
            {
                if (BoxMapManager.Instance.maplist[i][j] == this)
                {
                    
                    x = i;
                    y = j;
                }
            }

        }

    }

    public void InitObj(BoxEntity info)
    {
        this.info = info;
        isuesing = true;

        //enemy

        if(info.type == BoxType.Enemy)
        {
            itemObj.SetActive(false);
            enemyObj.gameObject.SetActive(true);
            enemyObj.Refresh(info.enemy);
        }
        else
        {
            itemObj.SetActive(true);
            enemyObj.gameObject.SetActive(false);
            // These are the defaults for every non-enemy type; the switch below overrides the
            // icon, and for AD the background colour.
            sprite.color = GlobleHelper.GetBgColor((int)type);
            ysSpr.spriteName = "icon_ys" + (int)type;
            ysSpr.color = Color.white;
            // Element types (below TreeColorEnd), and AD, use the first background. All other
            // types use the second, tinted below with the icon colour.
            if (type < BoxType.TreeColorEnd || type == BoxType.AD)
            {
                bg1.SetActive(true);
                bg2.SetActive(false);
            }
            else
            {
                bg1.SetActive(false);
                bg2.SetActive(true);

            }
            // The effect is hidden first so a reused cell does not keep the particles from an
            // earlier item; only rarity or place level above 3, or AD, turns it back on.
            fx.gameObject.SetActive(false);
            switch (type)
            {
                case BoxType.Elixir:
                    ysSpr.spriteName = "Leaves-Icon-Small";
                    ysSpr.color = GlobleHelper.GetRareColor(((Itembasic)bufobj).rare);
                    if (((Itembasic)bufobj).rare > 3)
                    {
                        fx.gameObject.SetActive(true);
                    }

                    break;
                case BoxType.Equipment:
                    ysSpr.spriteName = "Bolt-Icon";
                    ysSpr.color = GlobleHelper.GetRareColor(((Itembasic)bufobj).rare);
                    if (((Itembasic)bufobj).rare > 3)
                    {
                        fx.gameObject.SetActive(true);
                    }
                    break;
                case BoxType.Place:
                    ysSpr.spriteName = "Map-Icon";
                    ysSpr.color = GlobleHelper.GetRareColor(((PlaceEntity)bufobj).goodPlaceLevel);
                    if (((PlaceEntity)bufobj).goodPlaceLevel > 3)
                    {
                        fx.gameObject.SetActive(true);
                    }
                    break;
                case BoxType.AD:
                    ysSpr.spriteName = "Eye-Outline-Icon";
                    // AD gets a dark background and always shows the effect, while its icon keeps
                    // the white set above.
                    sprite.color = new Color(0.1f, 0.1f, 0.1f);
                    fx.gameObject.SetActive(true);

                    break;

            }
            ysSpr.MakePixelPerfect();
            // The second background takes the final icon colour, so a rare Elixir shows the same
            // rare colour on both.
            bg2Color.color = ysSpr.color;
        }
    }


    public void RefreshEnemey()
    {
        if (enemyObj != null)
        {
            enemyObj.Refresh(info.enemy);
        }
    }

    public void RefreshPosion(int x, int y)
    {
        // Only a changed coordinate starts a move, so calling this with the current position
        // leaves a running animation alone.
        if (this.x != x || this.y != y)
        {
            this.x = x;
            this.y = y;
            MovePlay();
        }
    }

    public void MovePlay()
    {
        // Stopping earlier coroutines keeps two moves from fighting; the new move starts from
        // wherever the cell is now.
        StopAllCoroutines();
        StartCoroutine(Move());

    }

    IEnumerator Move()
    {
        UIGrid grid = BoxMapManager.Instance.grid;
        Vector3 startpos = transform.localPosition;
        // The target is x cells across and y cells along, e.g. x=2, y=3 with 100-unit cells gives
        // (200, 300).
        Vector3 endpos = new Vector3(grid.cellWidth * x, grid.cellHeight * y);
        float time = 0;
        while (true)
        {
            time += Time.deltaTime;
            transform.localPosition = BoxMapManager.Instance.moveCurve.Evaluate(time / BoxMapManager.Instance.moveTime) * (endpos - startpos) + startpos;
            // The last frame snaps to endpos, so the cell ends exactly in its slot whatever the
            // curve gives at the end.
            if (time >= BoxMapManager.Instance.moveTime)
            {
                transform.localPosition = endpos;
                yield break;
            }


            yield return 0;
        }
    }
    /// <summary>
    /// Set true in InitObj and false when the fade-out starts; OnClick checks it so a disappearing
    /// cell ignores clicks.
    /// </summary>
    private bool isuesing;
    public void OnShowAnimation(float delayTime, bool isdis)   //消除动画
    {
        if (isdis)
        {
            isuesing = false;
        }
        TweenScale tweenScale = GetComponent<TweenScale>();
        TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
        if (isdis)
        {
            tweenScale.from = Vector3.one;
            tweenScale.to = Vector3.one / 2;
            tweenAlpha.from = 1;
            tweenAlpha.to = 0;
            tweenAlpha.SetOnFinished(OnTweenScaleEnd);
        }
        else
        {
            tweenScale.from = Vector3.one / 2;
            tweenScale.to = Vector3.one;
            tweenAlpha.from = 0;
            tweenAlpha.to = 1;
            // The empty callback replaces the recycle callback a fade-out may have left on this
            // pooled tween, so fading in does not recycle the cell.
            tweenAlpha.SetOnFinished(()=>{ });
        }
        tweenScale.enabled = true;
        // Each delay is set before the reset and play, so callers can stagger cells by passing
        // different delays.
        tweenScale.delay = delayTime;
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();


        tweenAlpha.enabled = true;
        tweenAlpha.delay = delayTime;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }

    /// <summary>
    /// Runs when the fade-out alpha tween finishes. Both tweens are reset and disabled first so the
    /// pooled object starts clean when it is reused.
    /// </summary>
    public void OnTweenScaleEnd()
    {
        TweenScale tweenScale = GetComponent<TweenScale>();
        tweenScale.ResetToBeginning();
        tweenScale.enabled = false;
        TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = false;
        ObjectPoolManager.Instance.Recycle(this);
    }

    public void OnClick()
    {
        if(isuesing)
        BoxMapManager.Instance.OnClickBox(this);
    }


}
