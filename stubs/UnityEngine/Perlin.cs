// Stand-in for the standard-asset Perlin noise: 3D gradient noise, smooth, roughly -1..1.
using System;

public class Perlin {
	// Lattice hash: a shuffled 0..255, stored twice so sums up to 511 need no wrap.
	int[] perm = new int[512];

	// The 12 edge midpoints of a cube: gradient directions at lattice points.
	static readonly float[,] grads = {
		{ 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 },
		{ 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 },
		{ 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 }
	};

	public Perlin() {
		int[] p = new int[256];
		for (int i = 0; i < 256; i++) p[i] = i;
		// Fixed seed: the same noise every run.
		System.Random rng = new System.Random(20240);
		for (int i = 255; i > 0; i--) {
			int j = rng.Next(i + 1);
			int t = p[i];
			p[i] = p[j];
			p[j] = t;
		}
		for (int i = 0; i < 512; i++) perm[i] = p[i & 255];
	}

	public float Noise(float x, float y, float z) {
		float fx = (float)Math.Floor(x), fy = (float)Math.Floor(y), fz = (float)Math.Floor(z);
		int ix = (int)fx & 255, iy = (int)fy & 255, iz = (int)fz & 255;
		// Position inside the unit cell.
		float dx = x - fx, dy = y - fy, dz = z - fz;
		float u = Fade(dx), v = Fade(dy), w = Fade(dz);

		// Blend the eight corner contributions, first along x, then y, then z.
		float[] alongZ = new float[2];
		for (int cz = 0; cz < 2; cz++) {
			float[] alongY = new float[2];
			for (int cy = 0; cy < 2; cy++) {
				float c0 = Corner(ix, iy + cy, iz + cz, dx, dy - cy, dz - cz);
				float c1 = Corner(ix + 1, iy + cy, iz + cz, dx - 1, dy - cy, dz - cz);
				alongY[cy] = Lerp(c0, c1, u);
			}
			alongZ[cz] = Lerp(alongY[0], alongY[1], v);
		}
		return Lerp(alongZ[0], alongZ[1], w);
	}

	// Gradient at a lattice corner dotted with the offset from that corner.
	float Corner(int i, int j, int k, float ox, float oy, float oz) {
		int h = perm[perm[perm[i] + j] + k] % 12;
		return grads[h, 0] * ox + grads[h, 1] * oy + grads[h, 2] * oz;
	}

	// 6t^5 - 15t^4 + 10t^3: zero slope and curvature at both cell ends.
	static float Fade(float t) {
		return t * t * t * (t * (t * 6 - 15) + 10);
	}

	static float Lerp(float a, float b, float t) {
		return a + (b - a) * t;
	}
}
