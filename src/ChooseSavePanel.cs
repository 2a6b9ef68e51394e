/*
 * Shows the save-selection panel and calls InitObj on every listed slot object with its list
 * index; closing only hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChooseSavePanel : Utility.SingletonMonoBehaviour<ChooseSavePanel>
{
    public List<ChooseSaveUIObj> objs;

    public void OpenPanel()
    {
        this.gameObject.SetActive(true);
        for (int i = 0; i < objs.Count; i++)
        {
            objs[i].InitObj(i);
        }
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
}
