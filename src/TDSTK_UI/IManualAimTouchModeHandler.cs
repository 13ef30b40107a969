// Touch-mode manual aiming handler (PlayerInput implements it; the aim area's pointer events reach it).
using UnityEngine.EventSystems;

namespace TDSTK_UI
{
	public interface IManualAimTouchModeHandler
	{
		void OnManualAimTouchModePointerDown(PointerEventData eventData);
		void OnManualAimTouchModePointerUp(PointerEventData eventData);
		void OnManualAimTouchModeOnDrag(PointerEventData eventData);
	}
}
