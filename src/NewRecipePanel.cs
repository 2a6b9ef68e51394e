/*
 * Shows a newly found recipe in the elixir or equipment layout and lets the player use it, dismiss
 * it or keep it. Use broadcasts RecipeAlter before closing, and both use and quit then invoke the
 * stored callback.
 */
using UnityEngine;

/// <summary>
/// 新配方法则界面
/// </summary>
public class NewRecipePanel : MonoBehaviour
{
    public GameObject elixirObj;
    public GameObject equipmentObj;

    public RecipeUIObj elixirRUiObj;
    public RecipeUIObj equipmentRUiObj;

    Recipe recipe;

    System.Action callback;
    /// <summary>
    ///  打开面板
    /// </summary>
    /// <param name="recipe">配方</param>
    /// <param name="callback">回调函数</param>
    public void OpenPanel(Recipe recipe, System.Action callback)
    {
        this.gameObject.SetActive(true);
        this.recipe = recipe;
        this.callback = callback;
        // Any type other than ELIXIR is shown in the equipment layout.
        if (recipe.type == ItemType.ELIXIR)
        {
            elixirObj.SetActive(true);
            equipmentObj.SetActive(false);
            elixirRUiObj.Init(recipe);
        }
        else
        {
            elixirObj.SetActive(false);
            equipmentObj.SetActive(true);
            equipmentRUiObj.Init(recipe);
        }
    }
    /// <summary>
    /// 使用按钮事件
    /// </summary>
    public void Use_Click()
    {
        // Dispatched before the panel closes and the callback runs.
        Utility.EventManager.Instance.DispatchEvent(EventID.RecipeAlter);
        ClosePanel();
        callback();
    }
    /// <summary>
    /// 退出按钮点击
    /// </summary>
    public void QuitBtn_Click()
    {
        ClosePanel();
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
        this.gameObject.SetActive(false);
        recipe = null;
    }
}
