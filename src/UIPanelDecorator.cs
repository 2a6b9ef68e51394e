using UnityEngine;

namespace Utility
{
    /// <summary>
    /// A panel UIManager opens and hides; depth places the shared backdrop just below it.
    /// </summary>
    public class UIPanelDecorator : MonoBehaviour
    {
        public int depth;

        /// <summary>
        /// A click on the backdrop under this panel closes it.
        /// </summary>
        public virtual void OnClickBlackBG()
        {
            UIManager.Instance.HidePanel(this, PanelHideType.Hide);
        }
    }
}
