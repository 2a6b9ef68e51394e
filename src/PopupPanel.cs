/*
 * Shows short pooled popups and a single confirm or cancel dialog. ShowPopup takes a PopupUIObj
 * from the object pool under this transform, and ShowPopupMassage fills the shared dialog and
 * stores its two actions.
 */
using UnityEngine;
using Utility;

/// <summary>
/// 弹出面板
/// </summary>
public class PopupPanel : SingletonMonoBehaviour<PopupPanel>
{
    public GameObject popupObj;
    public GameObject popupMassage;
    public UILabel pmlabel;
    public UILabel confrimlabel;
    public UILabel cancellabel;

    System.Action confrimAction;
    System.Action cancelAction;

    public void ShowPopup(int awardCount)
    {
        (ObjectPoolManager.Instance.Acquire(popupObj, transform) as PopupUIObj).InitObj(awardCount);
    }

    public void ShowPopup(string str)
    {
        (ObjectPoolManager.Instance.Acquire(popupObj, transform) as PopupUIObj).InitObj(str);
    }

    public void ShowPopupMassage(string str, System.Action confrimAction, System.Action cancelAction, string confrimStr = "确定", string cancelStr = "取消")
    {
        AudioManager.Instance.PlayAudion("ding");
        popupMassage.SetActive(true);
        pmlabel.text = str;
        confrimlabel.text = confrimStr;
        cancellabel.text = cancelStr;
        // There is one dialog, so a new call replaces the text and the actions of an open one.
        this.confrimAction = confrimAction;
        this.cancelAction = cancelAction;
    }

    public void Click_confrim()
    {
        // The dialog hides before the action runs, so a message dialog opened from inside the
        // action stays shown.
        popupMassage.SetActive(false);
        confrimAction?.Invoke();
    }
    public void Click_cancel()
    {
        // Hidden before the action runs, in the same order as confirm.
        popupMassage.SetActive(false);
        cancelAction?.Invoke();
    }
}
