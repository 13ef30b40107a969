// Stand-in for Unity's cameras, renderers, materials, particles, canvases and sprites (state only; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.FindAll<Camera>())
				{
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Pixels (origin bottom-left) to a world ray through the view.
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float aspect = (float)Screen.width / Screen.height;
			float x = pos.x / Screen.width * 2f - 1f, y = pos.y / Screen.height * 2f - 1f;
			Quaternion r = transform.rotation;
			if (orthographic)
			{
				return new Ray(transform.position + r * new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0f), r * Vector3.forward);
			}
			float tan = MathF.Tan(fieldOfView * MathF.PI / 360f);
			// The ray starts at the camera position (or its plane, when orthographic); Unity
			// starts it on the near clip plane.
			return new Ray(transform.position, r * new Vector3(x * tan * aspect, y * tan, 1f));
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() { }

		public Material(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;

		public void SetColor(string name, Color value) => colors[name] = value;

		public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material m_Material;
		[NonSerialized] bool instanced;

		// The first read makes this renderer's own copy of its material.
		public Material material
		{
			get
			{
				if (!instanced)
				{
					m_Material = m_Material ? new Material(m_Material) : new Material();
					instanced = true;
				}
				return m_Material;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public float widthMultiplier = 1f;
		Vector3[] positions = new Vector3[0];

		public int positionCount
		{
			get => positions.Length;
			set => Array.Resize(ref positions, value);
		}

		public void SetPosition(int index, Vector3 position) => positions[index] = position;

		public void SetPositions(Vector3[] positions) => Array.Copy(positions, this.positions, Math.Min(positions.Length, this.positions.Length));
	}

	public class TrailRenderer : Renderer
	{
		public void Clear() { }
	}

	public class MeshFilter : Component { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		/// <summary>
		/// Holds no particles, so Clear does nothing; Unity removes the live ones.
		/// </summary>
		public void Clear() { }
	}

	public enum RenderMode { ScreenSpaceCamera }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera { get; set; }
		public float planeDistance = 100f;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	public class Sprite : Object { }

	public static class DynamicGI
	{
		public static void UpdateEnvironment() { }
	}

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// Does nothing here; Unity combines the given objects' meshes for static batching.
		/// </summary>
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}
}
