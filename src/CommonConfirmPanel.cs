/*
 * A reusable confirm/cancel dialog. OpenPanel stores both callbacks, fills the labels, and shows
 * or hides the close button, cost display and ad button. The click handlers then hide the panel
 * and run the stored callback. ReOpen only shows the panel again, so the earlier callbacks and
 * texts still apply.
 */
using System;
using UnityEngine;

public class CommonConfirmPanel : MonoBehaviour
{

    public GameObject closeBtn;
    public UILabel confrimLabel;
    public UILabel quitLabel;
    public UILabel consumeLabel;
    public GameObject consumeObj;
    public GameObject showAd;
    public UILabel currAdLabel;
    public UILabel desLabel;


    /// <summary>
    /// These are kept until the next OpenPanel call, and both ReOpen and the click handlers reuse
    /// them.
    /// </summary>
    private Action confrimAction;
    private Action quitAction;

    /// <summary>
    /// 打开
    /// </summary>
    /// <param name="des">描述</param>
    /// <param name="confrimAction">确认操作</param>
    /// <param name="quitAction">取消操作</param>
    /// <param name="confrim">要修改的确认文字</param>
    /// <param name="quit">要修改的取消文字</param>
    /// <param name="isShowAd">是否显示观看按钮</param>
    /// <param name="consumeCount">观看消耗数量</param>
    public void OpenPanel(string des, Action confrimAction, Action quitAction, string confrim = "确定", string quit = "放弃", bool isShowAd = false, int consumeCount = 0, bool showClose = true)
    {
        this.confrimAction = confrimAction;
        this.quitAction = quitAction;
        this.gameObject.SetActive(true);
        closeBtn.SetActive(showClose);
        // A count of zero hides the cost element, but its label is still set, for example to "X0".
        consumeObj.SetActive(consumeCount != 0);
        consumeLabel.text = "X" + consumeCount;
        desLabel.text = des;
        showAd.SetActive(isShowAd);
        RefreshAdCont();
        confrimLabel.text = confrim;
        quitLabel.text = quit;


    }

    /// <summary>
    /// 重新打开
    /// </summary>
    public void ReOpen()
    {
        this.gameObject.SetActive(true);
    }

    public void RefreshAdCont()
    {
        currAdLabel.text = ":" + PlayerDateConfig.currData.ADCount;
    }


    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }





    /// <summary>
    /// 放弃按钮
    /// </summary>
    public void Quit_Click()
    {
        // The panel is hidden before the callback runs, so a callback that opens this panel again
        // leaves it visible.
        this.gameObject.SetActive(false);
        quitAction?.Invoke();
    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    public void Comfrim_Click()
    {
        this.gameObject.SetActive(false);
        confrimAction?.Invoke();
    }


    
}
