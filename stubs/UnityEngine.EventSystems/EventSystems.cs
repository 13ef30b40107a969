// Stand-in for Unity's UnityEngine.EventSystems (pointer handlers, EventTrigger, input modules); the host and tests press, drag and release on objects.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() => enabled && gameObject.activeInHierarchy;
	}

	public class BaseInput : UIBehaviour { }

	public class StandaloneInputModule : UIBehaviour { }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

	public interface IDragHandler { void OnDrag(PointerEventData eventData); }

	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

	/// <summary>
	/// Only six of Unity's trigger types are kept, with the same numbers Unity gives them.
	/// </summary>
	public enum EventTriggerType { PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, BeginDrag = 13, EndDrag = 14 }

	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Raise(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry e in triggers.ToArray())
			{
				if (e.eventID == id) e.callback?.Invoke(eventData);
			}
		}

		public void OnPointerDown(PointerEventData eventData) => Raise(EventTriggerType.PointerDown, eventData);

		public void OnPointerUp(PointerEventData eventData) => Raise(EventTriggerType.PointerUp, eventData);

		public void OnPointerClick(PointerEventData eventData) => Raise(EventTriggerType.PointerClick, eventData);

		public void OnBeginDrag(PointerEventData eventData) => Raise(EventTriggerType.BeginDrag, eventData);

		public void OnDrag(PointerEventData eventData) => Raise(EventTriggerType.Drag, eventData);

		public void OnEndDrag(PointerEventData eventData) => Raise(EventTriggerType.EndDrag, eventData);
	}

	// No raycasting: the host or a test names the object under the finger.
	public class EventSystem : UIBehaviour
	{
		static GameObject pressed;
		static bool dragging;

		public static void Press(GameObject target, Vector2 position)
		{
			pressed = target;
			dragging = false;
			Input.SetMouse(position, true);
			var e = new PointerEventData { position = position };
			Execute<IPointerDownHandler>(target, h => h.OnPointerDown(e));
		}

		public static void Drag(Vector2 position)
		{
			if (!pressed) return;
			Input.SetMouse(position, true);
			var e = new PointerEventData { position = position };
			// The first Drag call starts the drag at any distance. Unity's input module starts a
			// drag only once the pointer has moved past EventSystem.pixelDragThreshold.
			if (!dragging)
			{
				dragging = true;
				Execute<IBeginDragHandler>(pressed, h => h.OnBeginDrag(e));
			}
			Execute<IDragHandler>(pressed, h => h.OnDrag(e));
		}

		// Pointer up on the pressed object, then a click if it was not dragged, else the end of the drag.
		public static void Release(Vector2 position)
		{
			GameObject go = pressed;
			pressed = null;
			Input.SetMouse(position, false);
			if (!go) return;
			var e = new PointerEventData { position = position };
			Execute<IPointerUpHandler>(go, h => h.OnPointerUp(e));
			if (dragging) Execute<IEndDragHandler>(go, h => h.OnEndDrag(e));
			else Execute<IPointerClickHandler>(go, h => h.OnPointerClick(e));
		}

		public static void Click(GameObject target)
		{
			Press(target, target.transform.position);
			Release(target.transform.position);
		}

		// Sends to the handlers on the nearest object, from target up its parents, that has one.
		static void Execute<T>(GameObject target, Action<T> send) where T : class
		{
			if (!target || !target.activeInHierarchy) return;
			for (Transform t = target.transform; t; t = t.parent)
			{
				bool found = false;
				foreach (T h in t.GetComponents<T>())
				{
					if (!(h is Behaviour b) || b.enabled)
					{
						send(h);
						found = true;
					}
				}
				if (found) return;
			}
		}
	}
}
