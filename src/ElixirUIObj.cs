/*
 * Displays one elixir slot: its name, star count and a row of talent boxes, or hides everything
 * when the slot is empty. Awake gathers the grid's BoxUIObj children once, so the index in boxes
 * follows child order. A select tween runs while a new elixir is being chosen, and clicks are
 * passed on to NewElixirPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class ElixirUIObj : MonoBehaviour
{
    //坑和白水银绑定
    [HideInInspector]
    public List<BoxUIObj> boxes = new List<BoxUIObj>();
    public UILabel name;
    public UIGrid grid;
    public GameObject allObj;

    public TweenScale tween;

    public Elixir elixir;

    public UIStarsGridContorl stars;
    private void Awake()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            boxes.Add(grid.transform.GetChild(i).GetComponent<BoxUIObj>());
        }
    }

    /// <summary>
    /// Boxes past the talent count are hidden. For example, with 3 boxes and 2 talents the first
    /// two show addCounts[0] and [1] and the third is hidden. addCounts is read at the same index,
    /// so it needs at least as many entries as talentIds.
    /// </summary>
    public void InitUIObj(Elixir elixir)
    {
        this.elixir = elixir;
        if (elixir == null)
        {
            allObj.SetActive(false);
            return;
        }
        allObj.SetActive(true);
        name.text = elixir.name;
        stars.count = elixir.level;
        for (int i = 0; i < boxes.Count; i++)
        {
            if (i < elixir.talentIds.Count)
            {
                boxes[i].gameObject.SetActive(true);
                boxes[i].SetType(elixir.talentIds[i]);
                boxes[i].value = elixir.addCounts[i];
            }
            else
            {
                boxes[i].gameObject.SetActive(false);
            }
        }
        grid.Reposition();
    }
    public void StartSelect()
    {
        tween.gameObject.SetActive(true);
        // Resetting before Play restarts the scale tween from its start on every selection.
        tween.ResetToBeginning();
        tween.Play();
    }

    public void EndSelect()
    {
        tween.gameObject.SetActive(false);
    }

    public void On_SelectClick()
    {
        // Clicks do nothing unless NewElixirPanel holds a pending elixir.
        if (NewElixirPanel.Instance.elixir == null)
        {
            return;
        }

        NewElixirPanel.Instance.SelectElixir(this);
    }
}
