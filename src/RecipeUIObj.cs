/*
 * Lists the box types and counts a recipe needs, one grid slot per requirement. Awake caches the
 * slots, Init fills them, and Refresh rebuilds from the stored recipe.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配方法则面板
/// </summary>
public class RecipeUIObj : MonoBehaviour
{
    List<BoxUIObj> objs = new List<BoxUIObj>();

    public UILabel name;
    public Recipe info;
    public UIGrid grid;
    private void Awake()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            // Slots are cached once, in child order.
            objs.Add( grid.transform.GetChild(i).GetComponent<BoxUIObj>());
        }
    }
    public void Init(Recipe info)
    {
        // A null recipe hides the panel and leaves info as it was.
        if (info == null)
        {
            gameObject.SetActive(false);
            return;
        }
        else gameObject.SetActive(true);

        name.text = info.name;
        this.info = info;
        for (int i = 0; i < objs.Count; i++)
        {
            if (i < info.needBoxIds.Count)
            {
                // A requirement with a zero count is hidden.
                if (info.needCounts[i] == 0)
                {
                    objs[i].gameObject.SetActive(false);

                }
                else
                {
                    objs[i].gameObject.SetActive(true);

                    objs[i].SetType(info.needBoxIds[i]);
                    objs[i].value = info.needCounts[i];
                }
            }
            else
            {
                // Slots beyond the recipe's requirements are hidden.
                objs[i].gameObject.SetActive(false);
            }
        }
        // Closes the gaps left by hidden slots.
        grid.Reposition();
    }
    public void Refresh()
    {
        Init(this.info);
    }
}
