using System;
using System.Linq;
using UnityEngine;

// Small helpers for scene builders: objects, components and blank placeholders for art.
public static class Build {
	// A new object; pos is a world position, parent and tag optional.
	public static GameObject Obj(string name, GameObject parent = null, Vector3? pos = null, string tag = null, bool active = true) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (pos.HasValue) go.transform.position = pos.Value;
		if (tag != null) go.tag = tag;
		if (!active) go.SetActive(false);
		return go;
	}

	// Adds a component and sets its inspector fields.
	public static T Add<T>(GameObject go, Action<T> init = null) where T : Component {
		var c = go.AddComponent<T>();
		init?.Invoke(c);
		return c;
	}

	// A blank skin with the built-in styles and the custom styles the code names.
	public static GUISkin Skin(params string[] customStyleNames) {
		return new GUISkin {
			customStyles = customStyleNames.Select(n => new GUIStyle { name = n }).ToArray(),
			box = new GUIStyle { name = "box" },
			button = new GUIStyle { name = "button" },
			label = new GUIStyle { name = "label" },
			textField = new GUIStyle { name = "textfield" },
			verticalScrollbar = new GUIStyle { name = "verticalscrollbar" },
			verticalScrollbarThumb = new GUIStyle { name = "verticalscrollbarthumb" },
		};
	}

	// A silent sound of that length.
	public static AudioClip Clip(string name, float length) {
		return new AudioClip { name = name, length = length };
	}

	public static Material Mat(string name) {
		return new Material(name);
	}

	// A blank texture.
	public static Texture2D Tex() {
		return new Texture2D(2, 2, TextureFormat.RGB24, false);
	}
}
