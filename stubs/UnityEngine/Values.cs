// Stand-in for the Unity engine (see README): vectors, colours, time and random numbers.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float _x, float _y) { x = _x; y = _y; }
		public static Vector2 zero => new Vector2(0f, 0f);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 back => new Vector3(0f, 0f, -1f);
		public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
		public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
		public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
		public static implicit operator Vector2(Vector3 _v) => new Vector2(_v.x, _v.y);
		public static implicit operator Vector3(Vector2 _v) => new Vector3(_v.x, _v.y, 0f);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float _r, float _g, float _b, float _a = 1f) { r = _r; g = _g; b = _b; a = _a; }
		public static Color white => new Color(1f, 1f, 1f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public static class Mathf
	{
		public static float Lerp(float _a, float _b, float _t) => _a + (_b - _a) * System.Math.Clamp(_t, 0f, 1f);
	}

	public static class Random
	{
		private static readonly System.Random sRandom = new System.Random();
		/// <summary>
		/// NextDouble stays below 1, so max is never returned here, whereas Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float _min, float _max) => _min + (float)sRandom.NextDouble() * (_max - _min);
		public static int Range(int _min, int _max) => sRandom.Next(_min, _max);
	}

	/// <summary>Set by Engine.Step.</summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
