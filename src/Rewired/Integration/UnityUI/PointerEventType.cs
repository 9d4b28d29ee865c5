using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI {

	/// <summary>
	/// Pointer event type. Used to check what type of pointer the pointer event data was created for.
	/// </summary>
	public enum PointerEventType
	{
		/// <summary>
		/// Mouse pointer event.
		/// </summary>
		Mouse = 0,

		/// <summary>
		/// Touch pointer event.
		/// </summary>
		Touch = 1
    }
}
