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

		// Takes the size from a PNG or JPEG header; false (size kept) for anything else.
		public bool LoadImage(byte[] data) {
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				width = Int(data, 16, 4);
				height = Int(data, 20, 4);
				return true;
			}
			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
			for (int i = 2; i + 9 < data.Length;) {
				if (data[i] != 0xFF) return false;
				int marker = data[i + 1];
				// Start-of-frame markers (C0-CF except C4, C8, CC) hold the size.
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) {
					height = Int(data, i + 5, 2);
					width = Int(data, i + 7, 2);
					return true;
				}
				i += 2 + Int(data, i + 2, 2);
			}
			return false;
		}

		// Big-endian integer.
		static int Int(byte[] b, int at, int n) {
			int v = 0;
			for (int i = 0; i < n; i++) v = v << 8 | b[at + i];
			return v;
		}
	}
}
