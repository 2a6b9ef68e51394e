/*
 * Shows the player's five talent values and the experience bar. InitPanel collects the grid's
 * boxes once and snaps everything, and RefreshPanel updates the talents (optionally animated by
 * TalentsMove) and passes exp to the level slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PropertiesPanel : MonoBehaviour
{
    public UIGrid grid;
    [HideInInspector]
    public List<BoxUIObj> boxes = new List<BoxUIObj>();
    /// <summary>
    /// Maps grid child i to box type i + 1.
    /// </summary>
    List<int> boxTypeIds = new List<int>() { 1, 2, 3, 4, 5 };

    public MainSlideUIObj levelSlider;

    private int[] oldValue;

    public float moveTime;
    public AnimationCurve movecurve;

    PlayerEntity player => PlayerDateConfig.currData.playerEntity;

    public void InitPanel()
    {
        oldValue = new int[5];
        // Boxes are gathered only on the first call; later calls reuse them.
        if (boxes.Count == 0)
        {
            // The grid stays disabled, so it does not reposition the boxes.
            grid.enabled = false;
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                boxes.Add(grid.transform.GetChild(i).GetComponent<BoxUIObj>());
                boxes[i].SetType(boxTypeIds[i]);
            }
        }
        levelSlider.InitObj(player.exp, player.maxExp, true);
        RefreshPanel(false);
    }

    public void RefreshPanel(bool animate = false)
    {
        RefreshTalent(animate);
        RefreshLevel();
    }

    public void RefreshTalent(bool animate = false)
    {
        // When animate is false the values are written at once; when true they animate through
        // TalentsMove.
        if (!animate)
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                // GetTalent is 1-based here while TalentsMove reads talents by 0-based index.
                boxes[i].value = player.GetTalent(i + 1);
            }
            return;
        }
        StartCoroutine(TalentsMove());
    }

    public void RefreshLevel()
    {
        levelSlider.Refresh(player.exp, player.maxExp);
    }

    /// <summary>
    /// Like the gain panel's animation: interpolates each box from its shown value to
    /// player.talents along movecurve, then copies the final talents over when moveTime passes.
    /// </summary>
    public IEnumerator TalentsMove()
    {
        for (int i = 0; i < boxes.Count; i++)
        {
            oldValue[i] = boxes[i].value;
        }
        float t = 0;
        while (true)
        {
            t += Time.deltaTime;
            if (t > moveTime)
            {
                player.talents.CopyTo(oldValue, 0);
                for (int i = 0; i < boxes.Count; i++)
                {
                    boxes[i].value = oldValue[i];
                }
                break;
            }
            for (int i = 0; i < boxes.Count; i++)
            {
                boxes[i].value = oldValue[i] + (int)((player.talents[i] - oldValue[i]) * movecurve.Evaluate(t / moveTime));
            }
            yield return 0;
        }
    }
}
