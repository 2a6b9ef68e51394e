/*
 * Fills a region card: name, element share chart, a sorted list of element percentages and the
 * elixir and equipment counts. InitUIObj does the full layout, and Refresh updates only the two
 * counts from the stored placeEntity.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 地区面板
/// </summary>
public class PlaceUIObj : MonoBehaviour
{
    public UILabel name;

    public UITexture dangerTexture;
    public UILabel dangerLabel;
    public UITexture luckTexture;
    public UILabel luckLabel;
    public UILabel elixirLabel;

    public CircularChartManager cchart;

    public PlaceEntity placeEntity;

    /// <summary>
    /// Pairs an element index with its share of the region's total weight.
    /// </summary>
    public struct BoxWidget
    {
        public int id;
        public float value;
        public BoxWidget(int id,float value)
        {
            this.id = id;
            this.value = value;
        }
    }

    public UIGrid evGrid;

    public void InitUIObj(PlaceEntity placeEntity)
    {
        this.placeEntity = placeEntity;
        // The chart gets the raw weights; the list below shows shares.
        cchart.Refresh(placeEntity.boxwidgets.ToList());
        List<BoxWidget> ewlist = new List<BoxWidget>();
        float allValue = 0;
        // Total weight, used to turn each entry into a fraction.
        for (int i = 0; i < placeEntity.boxwidgets.Length; i++)
        {
            allValue += placeEntity.boxwidgets[i];
        }
        for (int i = 0; i < placeEntity.boxwidgets.Length; i++)
        {
            // Zero entries are left out. Weights {2, 0, 6} give index 2 at 0.75 and index 0 at
            // 0.25.
            if(placeEntity.boxwidgets[i]>0)
            ewlist.Add(new BoxWidget(  i,placeEntity.boxwidgets[i]/allValue));
        }
        // Comparison is reversed, so the largest share comes first.
        ewlist.Sort(delegate (BoxWidget widget, BoxWidget boxWidget) { return boxWidget.value.CompareTo(widget.value); });
        // Grid children past the number of shown elements are hidden.
        for (int i = 0; i < evGrid.transform.childCount; i++)
        {
            Transform buf = evGrid.transform.GetChild(i);
            buf.gameObject.SetActive(i<ewlist.Count);
            if (i < ewlist.Count)
            {
                BoxUIObj temp = buf.GetComponent<BoxUIObj>();
                temp.SetType(ewlist[i].id);
                // The ".0" format gives one decimal place and no forced leading zero, so 0.75
                // shows as "75.0%" and 0.004 as ".4%".
                temp.SetValue((ewlist[i].value*100).ToString(".0")+"%");

            }
        }
        evGrid.Reposition();

        name.text = placeEntity.placeName;
        Refresh();
    }

    public void Refresh()
    {
        elixirLabel.text = placeEntity.elixirList.Count.ToString();
        luckLabel.text = placeEntity.equipList.Count.ToString();
    }
}
