/*
 * Runs a two-step tutorial, using objs as the guide objects for each step. It starts only while
 * gametime is under 5. Step 0 listens for TimePass and moves to step 1 once gametime exceeds 10.
 * Step 1 ends on the first BoxCollect event.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class GuidePanel : MonoBehaviour
{
    public int currIndex = -1;
    public List<GameObject> objs;

    public void InitGuidePanel()
    {
        if (PlayerDateConfig.currData.gametime < 5)
        {
            StartGuide(0);
        }
    }

    public void ResetGuidePanel()
    {
        EndGuide(currIndex);
    }

    public void StartGuide(int index)
    {
        // The previous step is ended first so its listener is removed. For index 0, EndGuide(-1)
        // matches no case and only resets currIndex.
        EndGuide(index - 1);
        currIndex = index;
        if (index < objs.Count)
        {
            objs[index].SetActive(true);
            switch (index)
            {
                case 0:
                    EventManager.Instance.AddEventListener(EventID.TimePass, Guide0);
                    break;
                case 1:
                    EventManager.Instance.AddEventListener(EventID.BoxCollect, Guide1);
                    break;
            }
        }
    }
    public void EndGuide(int index)
    {
        // currIndex is reset on every call. Indexes other than 0 and 1 do nothing else.
        currIndex = -1;
        switch (index)
        {
            case 0:
                objs[0].SetActive(false);
                EventManager.Instance.RemoveEventListener(EventID.TimePass, Guide0);
                break;
            case 1:
                objs[1].SetActive(false);
                EventManager.Instance.RemoveEventListener(EventID.BoxCollect, Guide1);
                break;
        }
    }

    void Guide0(object[] objs)
    {
        if (PlayerDateConfig.currData.gametime > 10)
        {
            StartGuide(1);
        }
    } 
    void Guide1(object[] objs)
    {
        EndGuide(1);
    } 
}
