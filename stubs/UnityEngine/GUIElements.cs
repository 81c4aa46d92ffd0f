// Stand-in for Unity's legacy GUI components (GUIText, GUITexture) and textures: plain state.
namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3 }

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;
	}

	public class GUITexture : GUIElement
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
		}

		// Takes the size from a PNG header; false (size kept) for anything else.
		public bool LoadImage(byte[] data) {
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = Int(data, 16, 4);
			height = Int(data, 20, 4);
			return true;
		}

		// Big-endian integer.
		static int Int(byte[] b, int at, int n) {
			int v = 0;
			for (int i = 0; i < n; i++) v = v << 8 | b[at + i];
			return v;
		}
	}
}
