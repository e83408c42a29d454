// Stand-in for the Unity engine (see README): assets, Resources, Application and JsonUtility; it plays nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	public enum SpriteAlignment { Center, TopLeft, TopCenter, TopRight, LeftCenter, RightCenter, BottomLeft, BottomCenter, BottomRight, Custom }
	public enum SystemLanguage { English, Korean, Japanese, ChineseSimplified, ChineseTraditional, German, French, Spanish, Portuguese, Russian, Italian, Indonesian, Thai, Vietnamese }

	public class Sprite : Object
	{
		public Bounds bounds;

		/// <summary>A blank placeholder; bounds are the pixel size / 100, as Unity's default.</summary>
		public Sprite(string _name, float _width, float _height)
		{
			name = _name;
			bounds.size = new Vector3(_width / 100f, _height / 100f, 0f);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string _text) { text = _text; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string _name) { name = _name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play marks the source as playing even without a clip, unlike Unity, where a source with
		/// no clip does not play.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void UnPause() => isPlaying = clip != null;
		public void PlayOneShot(AudioClip _clip) { }
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Does nothing here; Unity switches the animator to the named state.
		/// </summary>
		public void Play(string _stateName) { }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> sPrefabs = new Dictionary<string, Object>();

		/// <summary>For the host: the prefab that Load answers for the path.</summary>
		public static void Register(string _path, Object _prefab) => sPrefabs[_path] = _prefab;

		public static Object Load(string _path) => Load<Object>(_path);

		/// <summary>A registered prefab, else a TextAsset or AudioClip from the file of that name under Resources beside the program.</summary>
		public static T Load<T>(string _path) where T : Object
		{
			if (sPrefabs.TryGetValue(_path, out Object prefab))
				return prefab as T;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(_path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(_path) + ".*").FirstOrDefault() : null;
			if (file == null)
				return null;
			// Types other than AudioClip get a TextAsset, so a Sprite asked for from a file comes
			// back null, where Unity loads it.
			return (typeof(T) == typeof(AudioClip) ? new AudioClip(Path.GetFileName(_path)) : (Object)new TextAsset(File.ReadAllText(file))) as T;
		}
	}

	public static class Application
	{
		public static event Action quitting;
		/// <summary>
		/// Unity takes this from the player settings; here it is the entry assembly's version cut
		/// to three parts.
		/// </summary>
		public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3);

		/// <summary>The folder named by PERSISTENT_DATA_PATH, else one under the user's home.</summary>
		public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "popups")).FullName;

		public static void Quit()
		{
			Console.WriteLine("application: quit");
			quitting?.Invoke();
		}

		public static void OpenURL(string _url) => Console.WriteLine("application: open URL " + _url);
	}

	/// <summary>Public and [SerializeField] fields, handed on to System.Text.Json.</summary>
	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Fields } } };

		public static string ToJson(object _obj) => JsonSerializer.Serialize(_obj, _obj.GetType(), sOptions);
		public static T FromJson<T>(string _json) => JsonSerializer.Deserialize<T>(_json, sOptions);

		private static void Fields(JsonTypeInfo _info)
		{
			if (_info.Kind != JsonTypeInfoKind.Object)
				return;
			_info.Properties.Clear();
			foreach (FieldInfo f in _info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)))
					continue;
				JsonPropertyInfo p = _info.CreateJsonPropertyInfo(f.FieldType, f.Name);
				p.Get = f.GetValue;
				p.Set = f.SetValue;
				_info.Properties.Add(p);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { bool authenticated { get; } }
}
