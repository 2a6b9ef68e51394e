using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Shows and hides UIPanelDecorator panels, with the shared backdrop under them on request.
    /// </summary>
    public class UIManager : SingletonMonoBehaviour<UIManager>
    {
        public BackgroundPanel backgroundPanel;

        public void SetPanelOpenType(UIPanelDecorator panel, PanelOpenType openType, bool isShowBlackBG)
        {
            panel.gameObject.SetActive(true);
            if (isShowBlackBG)
            {
                backgroundPanel.AddUIPanelDecorator(panel, panel.depth);
            }
        }

        public void HidePanel(UIPanelDecorator panel, PanelHideType hideType)
        {
            panel.gameObject.SetActive(false);
            backgroundPanel.RemoveUIPanelDecorator(panel);
        }
    }
}
