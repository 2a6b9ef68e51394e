/*
 * Shows the first count children of an NGUI grid, hides the rest, then repositions the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStarsGridContorl : MonoBehaviour {
    public UIGrid grid;
    List<GameObject> objs = new List<GameObject>();
    void Awake()
    {
        for(int i=0;i<grid.transform.childCount;i++)
        {
            objs.Add(grid.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Starts at -1 so that the first assignment, even of 0, updates the children.
    /// </summary>
    int _count = -1;
    public int count
    {
        set
        {
            if (_count != value)
            {
                _count = value;

                for (int i = 0; i < objs.Count; i++)
                {
                    // The children are captured in Awake, so any added later are not affected.
                    objs[i].SetActive(i < value);
                }
                grid.Reposition();
            }
        }
        get
        {
            return _count;
        }
    }
}
