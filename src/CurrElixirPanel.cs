/*
 * Shows the equipped elixirs as a row of ElixirUIObj slots on a panel that slides in and out with
 * a TweenPosition. Choosing a new elixir opens the panel, raises its depth and starts each slot's
 * select tween. Closing the choice undoes all three. On level-up, each filled slot first sends its
 * talent values to the properties panel as animations; then every slot is cleared and laid out
 * again in the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class CurrElixirPanel : MonoBehaviour
{
    //装备的红水银
    public UIGrid grid;
    public List<ElixirUIObj> elixirUiObjs;
    public Vector2Int moveX;
    public TweenPosition tweenPosition;
    /// <summary>
    /// True while the panel is tucked away; Awake sets it true, so the first Btn_click opens the
    /// panel.
    /// </summary>
    public bool isclose;
    private void Awake()
    {
        isclose = true;
        // Puts the panel at moveX.x horizontally so its start position agrees with isclose being
        // true.
        transform.localPosition = new Vector3(moveX.x, transform.localPosition.y, 0);
    }

    public void Refresh()
    {
        for (int i = 0; i < elixirUiObjs.Count; i++)
        {
            elixirUiObjs[i].InitUIObj(null);
        }
    }

    public void PlayerLevelUp()
    {
        foreach (var item in elixirUiObjs)
        {
            var curr = item.elixir;
            // break, not continue: the first empty slot ends the loop, so slots after it are not
            // animated.
            if(curr == null)
            {
                break;
            }
            var talents = curr.talentIds;
            var counts = curr.addCounts;
            for (int i = 0; i < talents.Count; i++)
            {
                // Property boxes are indexed from zero while talent ids start at 1, hence
                // talents[i]-1.
                RandomMoveControler.map[talents[i]].ShowAnimation(
                    counts[i],
                    item.boxes[i].transform.position,
                    BoxMapManager.Instance.propertiesPanel.boxes[talents[i]-1].transform,
                    () => {},
                    ""
                    );
            }
        }
        // Runs after the animations have read the box positions, because Refresh calls
        // InitUIObj(null) on every slot, which hides its contents.
        Refresh();
        foreach (var box in elixirUiObjs)
        {
            // Each slot is put back under the grid before Reposition, so the grid lays out all of
            // them again.
            box.transform.parent = grid.transform;
            NGUITools.MarkParentAsChanged(box.gameObject);
        }
        grid.Reposition();
    }

    public void NewElixirPanelOpen()
    {
        BagChangeStage(false);
        GetComponent<UIPanel>().depth = 6;
        for (int i = 0; i < elixirUiObjs.Count; i++)
        {
            elixirUiObjs[i].StartSelect();
        }
    }

    public void NewElixirPanelClose()
    {
        BagChangeStage(true);
        GetComponent<UIPanel>().depth = 3;
        for (int i = 0; i < elixirUiObjs.Count; i++)
        {
            elixirUiObjs[i].EndSelect();
        }
    }

    public void Btn_click()
    {
        BagChangeStage(!isclose);
    }

    /// <summary>
    /// The parameter shadows the field, so this.isclose is the stored state. The tween is enabled
    /// again before it plays, because it may have been left disabled after an earlier run; closing
    /// plays it in reverse.
    /// </summary>
    public void BagChangeStage(bool isclose)
    {
        this.isclose = isclose;

        tweenPosition.enabled = true;

        if (isclose)
        {
            tweenPosition.PlayReverse();
        }
        else
        {
            tweenPosition.PlayForward();
        }

    }
}
