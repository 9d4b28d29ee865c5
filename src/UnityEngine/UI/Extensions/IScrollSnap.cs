/*
 * Defines an internal contract for paged scroll views: changing, reading and lerping pages.
 */
namespace UnityEngine.UI.Extensions
{
	interface IScrollSnap
	{
		void ChangePage(int page);

		void SetLerp(bool value);

		int CurrentPage();

		void StartScreenChange();
	}
}
