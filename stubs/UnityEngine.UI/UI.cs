// Stand-in for Unity's UnityEngine.UI graphics, controls and mesh effects (state only; nothing is drawn or laid out).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform => transform as RectTransform;
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		/// <summary>
		/// Not clamped here. Unity's Image keeps fillAmount within 0..1.
		/// </summary>
		public float fillAmount = 1f;

		/// <summary>
		/// Does nothing here. Unity's Image resizes its RectTransform to the sprite's size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";

		public string text
		{
			get => m_Text;
			set => m_Text = value;
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;

		// A change invokes onValueChanged.
		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable) isOn = !isOn;
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] float m_Value;

		public float value
		{
			get => m_Value;
			// Always clamped to 0..1, and onValueChanged is never raised. Unity's Slider clamps to
			// minValue..maxValue and raises the event.
			set => m_Value = Mathf.Clamp(value, 0f, 1f);
		}
	}

	public class Scrollbar : Selectable
	{
		[SerializeField] float m_Size = 0.2f;

		public float size
		{
			get => m_Size;
			set => m_Size = Mathf.Clamp(value, 0f, 1f);
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public bool vertical = true;
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}

	// Quads of 4 vertices; the stream form is 6 per quad (two triangles).
	public class VertexHelper
	{
		readonly List<UIVertex> verts = new List<UIVertex>();
		readonly List<int> indices = new List<int>();

		public int currentVertCount => verts.Count;

		public int currentIndexCount => indices.Count;

		public void Clear()
		{
			verts.Clear();
			indices.Clear();
		}

		public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in indices) stream.Add(verts[i]);
		}

		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			foreach (UIVertex v in verts)
			{
				indices.Add(this.verts.Count);
				this.verts.Add(v);
			}
		}
	}
}
