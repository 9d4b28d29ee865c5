/*
 * Chooses between array sorting and LINQ as the auto-complete search approach.
 */
namespace UnityEngine.UI.Extensions
{
	public enum AutoCompleteSearchType
	{
		ArraySort,
		Linq
	}
}
