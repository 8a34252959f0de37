// Stand-in for Unity's Camera, Canvas and UnityEngine.UI (the engine does not run here): orthographic screen/world mapping for real, UI graphics inert but keeping their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;
		[field: SerializeField] public bool orthographic { get; set; } = true;

		// A scene's (blank) camera starts at (0, 0, -10), as a new scene camera does; one the game adds stays where its object is.
		private bool placed;
		internal override void gameObjectActivated()
		{
			if (!placed && gameObject.blank) transform.position = new Vector3(0, 0, -10);
			placed = true;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var t = transform;
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			var local = new Vector3((position.x / Screen.width * 2f - 1f) * w, (position.y / Screen.height * 2f - 1f) * h, position.z);
			return t.position + t.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var t = transform;
			var local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			return new Vector3((local.x / w + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

		// The screen point's ray (along the camera's forward) meets the rectangle's plane; the result is in the rectangle's local space.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 origin = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
			Vector3 dir = cam == null ? Vector3.forward : cam.transform.rotation * Vector3.forward;
			Vector3 normal = rect.rotation * Vector3.forward;
			float den = Vector3.Dot(dir, normal);
			if (Mathf.Abs(den) < 1e-6f) { localPoint = Vector2.zero; return false; }
			var hit = origin + dir * (Vector3.Dot(rect.position - origin, normal) / den);
			localPoint = rect.InverseTransformPoint(hit);
			return true;
		}
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector4 uv0;
		public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255) };
	}
}

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		internal readonly List<UIVertex> vertices = new List<UIVertex>();
		public void Clear() => vertices.Clear();
		public void AddUIVertexQuad(UIVertex[] verts) => vertices.AddRange(verts);
	}

	// Nothing is drawn: dirty marks only count, and OnPopulateMesh is never called by the stand-in.
	public abstract class Graphic : MonoBehaviour
	{
		private static Material defaultMaterial;
		[SerializeField] private Material assigned;

		[field: SerializeField] public virtual Color color { get; set; } = Color.white;
		public virtual Material material { get => assigned ?? (defaultMaterial ??= new Material(Shader.Find("UI/Default"))); set => assigned = value; }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		[field: SerializeField] public Sprite sprite { get; set; }
	}

	public class CanvasScaler : MonoBehaviour
	{
		[field: SerializeField] public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
	}
}
