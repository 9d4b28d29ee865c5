/*
 * Defines a contract for objects that have selected and preselected flags and a transform.
 */
namespace UnityEngine.UI.Extensions
{
    public interface IBoxSelectable
    {
        bool selected { get; set; }
        bool preSelected { get; set; }
        Transform transform { get; }
    }
}
