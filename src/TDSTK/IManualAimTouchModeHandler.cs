using UnityEngine.EventSystems;

namespace TDSTK_UI
{
	// Receives the touch-aim area's pointer events (implemented by PlayerInput).
	public interface IManualAimTouchModeHandler
	{
		void OnManualAimTouchModePointerDown(PointerEventData eventData);
		void OnManualAimTouchModePointerUp(PointerEventData eventData);
		void OnManualAimTouchModeOnDrag(PointerEventData eventData);
	}
}
