// Stand-in for Unity's rendering parts: nothing is drawn, the values set are kept and readable.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		internal Material sharedMaterial;
		public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }
		/// <summary>
		/// Unity takes these bounds from the drawn mesh, but this stub centres them on the
		/// transform and sizes them from lossyScale, or for a TextMesh from its longest line and
		/// its line count times characterSize.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				TextMesh t = GetComponent<TextMesh>();
				if (t != null)
				{
					string[] lines = (t.text ?? "").Split('\n');
					s = new Vector3(lines.Max(l => l.Length) * t.characterSize * s.x, lines.Length * t.characterSize * s.y, s.z);
				}
				return new Bounds(transform.position, s);
			}
		}
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { name = source.name; values = new Dictionary<string, object>(source.values); }
		T Get<T>(string key) { object v; return values.TryGetValue(key, out v) ? (T)v : default(T); }
		public Color color { get { return values.ContainsKey("_Color") ? GetColor("_Color") : Color.white; } set { SetColor("_Color", value); } }
		public void SetInt(string key, int v) { values[key] = v; }
		public int GetInt(string key) { return Get<int>(key); }
		public void SetFloat(string key, float v) { values[key] = v; }
		public float GetFloat(string key) { return Get<float>(key); }
		public void SetColor(string key, Color v) { values[key] = v; }
		public Color GetColor(string key) { return Get<Color>(key); }
		public void SetTextureOffset(string key, Vector2 v) { values[key + "_Offset"] = v; }
		public Vector2 GetTextureOffset(string key) { return Get<Vector2>(key + "_Offset"); }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Font : Object { }

	public class Light : Component
	{
		public Color color = Color.white;
	}

	public static class Shader
	{
		internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
		public static void SetGlobalColor(string key, Color v) { globals[key] = v; }
		public static void SetGlobalFloat(string key, float v) { globals[key] = v; }
		public static void SetGlobalVector(string key, Vector3 v) { globals[key] = v; }
		/// <summary>
		/// A key that was never set throws here, where Unity gives a default value.
		/// </summary>
		public static Color GetGlobalColor(string key) { return (Color)globals[key]; }
		public static float GetGlobalFloat(string key) { return (float)globals[key]; }
		public static Vector3 GetGlobalVector(string key) { return (Vector3)globals[key]; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static bool fog;
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int value) { level = value; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}
}
