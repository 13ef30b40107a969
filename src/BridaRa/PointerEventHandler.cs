/*
 * Forwards pointer-down, pointer-up and drag callbacks from the EventSystem to UnityEvents that
 * can be wired in the Inspector, passing the PointerEventData through unchanged; an unassigned
 * event is skipped by the null check.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace BridaRa
{
	[AddComponentMenu("UIExt/PointerEventHandler")]
	public class PointerEventHandler : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,
		IBeginDragHandler,IEndDragHandler,IDragHandler
	{
		/// <summary>
		/// Serializable subclass so the generic UnityEvent shows in the Inspector.
		/// </summary>
		[System.Serializable]
		public class PointerEvent : UnityEvent<PointerEventData>{}
		public PointerEvent onPointerDown;
		public PointerEvent onPointerUp;
		public PointerEvent onBeginDrag;
		public PointerEvent onEndDrag;
		public PointerEvent onDrag;

		public void OnPointerDown(PointerEventData eventData)
		{
			onPointerDown?.Invoke(eventData);
		}
		
		public void OnDrag(PointerEventData eventData)
		{
			onDrag?.Invoke(eventData);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			onPointerUp?.Invoke(eventData);
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			onBeginDrag?.Invoke(eventData);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			onEndDrag?.Invoke(eventData);
		}
	}
}
