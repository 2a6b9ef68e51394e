/*
 * Shows a newly found elixir and waits for the player to quit, keep it or place it into a chosen
 * slot. OpenPanel stores the elixir and the callback, and the three buttons all close the panel
 * through ClosePanel. Opening and closing are reported to the current elixir panel of
 * BoxMapManager.
 */
using System;
using UnityEngine;
using Utility;

/// <summary>
/// 灵药花亭展示面板
/// </summary>
public class NewElixirPanel : SingletonMonoBehaviour<NewElixirPanel>
{
    public UIButton useBtn;
    public ElixirUIObj elixirUiObj;
    public Elixir elixir;

    System.Action callback;
    public PlayerEntity player => PlayerDateConfig.currData.playerEntity;

    /// <summary>
    /// 打开灵药花亭
    /// </summary>
    /// <param name="elixir">新灵药信息</param>
    public void OpenPanel(Elixir elixir,Action callback)
    {
        this.gameObject.SetActive(true);
        this.elixir = elixir;
        this.callback = callback;
 
        elixirUiObj.InitUIObj(elixir);
        BoxMapManager.Instance.currElixirPanel.NewElixirPanelOpen();
    }
    /// <summary>
    /// 退出按钮点击
    /// </summary>
    public void QuitBtn_Click()
    {
        ClosePanel();
        // The callback runs after the panel is closed; OpenPanel must have stored it, as this call
        // does not check for null.
        callback();
    }
    /// <summary>
    /// 保留按钮点击
    /// </summary>
    public void RetainBtn_Click()
    {
        // Closes without invoking the callback.
        ClosePanel();
    }

    private void ClosePanel()
    {
        // Cleared here, so SelectElixir must use it before QuitBtn_Click closes the panel.
        elixir = null;
        BoxMapManager.Instance.currElixirPanel.NewElixirPanelClose();
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 选择灵药
    /// </summary>
    /// <param name="select"></param>
    public void SelectElixir(ElixirUIObj select)
    {
        // The slot gets the elixir before QuitBtn_Click clears the field.
        select.InitUIObj(elixir);
        QuitBtn_Click();
    }
}
