/*
 * Panel hide mode enum in Utility; Hide is its only value.
 */
namespace Utility
{
    public enum PanelHideType
    {
        Hide
    }
}
