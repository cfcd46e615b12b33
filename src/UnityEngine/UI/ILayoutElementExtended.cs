/*
 * Exposes a RectOffset margin for layout elements that carry one.
 */
namespace UnityEngine.UI
{
    public interface ILayoutElementExtended
    {
        RectOffset margin { get; }
    }
}
