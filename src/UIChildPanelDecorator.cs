/*
 * A child panel that opens as a popup, with an optional black background, and hides through
 * UIManager, then calls the overridable OpenUIPanel or CloseUIPanel hook after the manager call.
 */
using UnityEngine;
using Utility;

public class UIChildPanelDecorator : UIPanelDecorator
{
  public void OpenPanel(bool isShowBlackBG= false)
    {

        UIManager.Instance.SetPanelOpenType(this, PanelOpenType.PopUp, isShowBlackBG);
        OpenUIPanel();
    }

    protected virtual void OpenUIPanel()
    {


    }


    public void ClosePanel()
    {

        UIManager.Instance.HidePanel(this,  PanelHideType.Hide);
        CloseUIPanel();
    }
    protected virtual void CloseUIPanel()
    {

    }


}
