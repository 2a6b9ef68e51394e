// Stand-in for NGUI's layout pieces (UIGrid, UITable, UIScrollView, UIDragScrollView).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Sorting { None, Alphabetic }

    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    protected void Start()
    {
        Reposition();
    }

    // Active children in order (by name when Alphabetic), laid out horizontally: maxPerLine to a line (0: one line).
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.activeSelf) list.Add(transform.GetChild(i));
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.Compare(a.name, b.name));
        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UITable : MonoBehaviour
{
    public bool repositionNow;
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
