/*
 * Keeps a shared backdrop panel under the topmost of a stack of UIPanelDecorator panels and
 * forwards backdrop clicks to that panel. The current decorator is held in currPanelDecort and
 * earlier ones wait in a list. Removing the current one promotes the last listed one, and removing
 * the last one hides the backdrop.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class BackgroundPanel : MonoBehaviour
{
    public UIPanel uipanel;

    private List<UIPanelDecorator> panelDecorator = new List<UIPanelDecorator>();

    private UIPanelDecorator currPanelDecort;

    public void AddUIPanelDecorator(UIPanelDecorator panel, int depth)
    {
        if (currPanelDecort != null)
        {
            if (panelDecorator.Contains(panel))
            {
                panelDecorator.Remove(panel);
            }

            panelDecorator.Add(currPanelDecort);
            currPanelDecort = panel;
        }

        SetDepth(depth);
        currPanelDecort = panel;
    }

    public void ClickObjcet()

    {
        if (currPanelDecort != null)
        {
            currPanelDecort.OnClickBlackBG();
        }
    }


    /// <summary>
    /// Places the backdrop one depth below the given value and shows it.
    /// </summary>
    private void SetDepth(int depth)
    {
        uipanel.depth = depth - 1;
        gameObject.SetActive(true);
    }

    public void RemoveUIPanelDecorator(UIPanelDecorator panel)
    {
        if (panel == currPanelDecort)
        {
            if (panelDecorator.Count > 0)
            {
                currPanelDecort = panelDecorator[panelDecorator.Count - 1];
                
                // The decorator's depth minus one is passed here, so the backdrop ends up two
                // below that panel.
                SetDepth( currPanelDecort.depth - 1);

                panelDecorator.Remove(currPanelDecort);
            }
          
            else if (panelDecorator.Count <= 0)
            {
                currPanelDecort = null;
                gameObject.SetActive(false);
            }
        }
        else if (panelDecorator.Contains(panel))
        {
            panelDecorator.Remove(panel);
        }
    }
}
