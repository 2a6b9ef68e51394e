/*
 * Panel open mode enum in Utility; PopUp is its only value.
 */
namespace Utility
{
    public enum PanelOpenType
    {
        PopUp
    }
}
