// Stand-in for Unity's Screen: the size comes from env SCREEN_SIZE ("WxH", default 480x320).
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width {
			get { return Size(0, 480); }
		}

		public static int height {
			get { return Size(1, 320); }
		}

		static int Size(int part, int fallback) {
			string[] wh = (Environment.GetEnvironmentVariable("SCREEN_SIZE") ?? "").Split('x');
			return wh.Length == 2 && int.TryParse(wh[part], out int v) && v > 0 ? v : fallback;
		}
	}
}
