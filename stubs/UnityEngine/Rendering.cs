// Stand-in for Unity's rendering classes: they keep the values set on them and draw nothing.
using System.Collections.Generic;

namespace UnityEngine {

	public enum LightShadows {
		None = 0,
		Hard = 1
	}

	public enum CameraClearFlags {
		Skybox = 1
	}

	public class Material : Object {
		public Color color = Color.white;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		// Unity builds materials from shaders; here a placeholder has a name.
		public Material(string name) {
			this.name = name;
		}

		public Vector2 mainTextureOffset {
			get { return GetOffset("_MainTex"); }
			set { offsets["_MainTex"] = value; }
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			offsets[propertyName] = offset;
		}

		Vector2 GetOffset(string propertyName) {
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		// The assigned material itself (Unity would hand out a per-renderer copy).
		public Material material;
	}

	public class MeshRenderer : Renderer {
	}

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) {
			if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}

		protected internal override void OnCloned(Component source) {
			positions = (Vector3[])positions.Clone();
		}
	}

	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];

		// Copied in and out, as in Unity.
		public Vector3[] vertices {
			get { return (Vector3[])verts.Clone(); }
			set { verts = (Vector3[])value.Clone(); }
		}

		public void RecalculateBounds() { }

		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component {
		public Mesh mesh;

		// A clone gets its own mesh, so deforming one leaves the other.
		protected internal override void OnCloned(Component source) {
			if (mesh != null) mesh = new Mesh { name = mesh.name, vertices = mesh.vertices };
		}
	}

	public class Light : Behaviour {
		public Color color = Color.white;
		public LightShadows shadows;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
	}

	public static class RenderSettings {
		public static bool fog;
		public static float fogDensity = 0.01f;
	}

	public static class QualitySettings {
		public static int vSyncCount = 1;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	// Editor drawing: nothing to do.
	public static class Gizmos {
		public static Color color;

		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}
}
