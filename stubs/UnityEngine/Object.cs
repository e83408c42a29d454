// Stand-in for the Unity engine (see README): objects, components, copies and the frame loop; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		public virtual string name { get; set; }

		// Like Unity, a destroyed object compares equal to null.
		private static bool IsNull(Object _o) => ReferenceEquals(_o, null) || _o.mDestroyed;
		public static bool operator ==(Object _a, Object _b) => IsNull(_a) ? IsNull(_b) : !IsNull(_b) && ReferenceEquals(_a, _b);
		public static bool operator !=(Object _a, Object _b) => !(_a == _b);
		public override bool Equals(object _o) => ReferenceEquals(this, _o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object _original) => Copy(_original, null);
		public static T Instantiate<T>(T _original) where T : Object => (T)Copy(_original, null);
		public static T Instantiate<T>(T _original, Transform _parent) where T : Object => (T)Copy(_original, _parent);

		/// <summary>Done at the end of the frame.</summary>
		public static void Destroy(Object _obj) => Engine.sDestroys.Add((_obj as Component)?.gameObject ?? (GameObject)_obj);

		// Copies the whole hierarchy; only serialized fields are copied, and references into the hierarchy point at the copies.
		private static Object Copy(Object _original, Transform _parent)
		{
			GameObject src = (_original as Component)?.gameObject ?? (GameObject)_original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, null, map);
			clone.name = src.name + "(Clone)";
			foreach (var pair in map.Where(_p => _p.Key is Component))
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
							f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			clone.mActive = src.mActive;
			if (_parent != null)
				clone.transform.SetParent(_parent, false);
			clone.Awaken();
			return map[_original];
		}

		// The copy is built under an inactive root, so that no Awake runs before its fields are set.
		private static GameObject CloneTree(GameObject _src, Transform _parent, Dictionary<Object, Object> _map)
		{
			var go = new GameObject(_src.name) { mActive = _parent != null && _src.mActive };
			go.transform.SetParent(_parent, false);
			_map[_src] = go;
			_map[_src.transform] = go.transform;
			foreach (Component c in _src.mComponents.Skip(1))
				_map[c] = go.Add(c.GetType(), false);
			foreach (Transform child in _src.transform.mChildren)
				CloneTree(child.gameObject, go.transform, _map);
			return go;
		}

		private static object Remap(object _value, Dictionary<Object, Object> _map)
		{
			if (_value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; ++i)
					copy.SetValue(Remap(copy.GetValue(i), _map), i);
				return copy;
			}
			// Anything that is not an array or an engine object is handed over as it is, so a List
			// or plain serializable class in a field is shared by original and copy, whereas
			// Unity's Instantiate gives the copy its own serialized data.
			return _value is Object o && _map.TryGetValue(o, out Object mapped) ? mapped : _value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActive = true;

		public GameObject(string _name)
		{
			name = _name;
			// Every object gets a RectTransform as its first component here, where Unity gives a
			// plain Transform to an object built by name.
			Add(typeof(RectTransform), false);
			Engine.sObjects.Add(this);
		}

		public Transform transform => (Transform)mComponents[0];
		public bool activeSelf => mActive;
		public bool activeInHierarchy => mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool _value)
		{
			mActive = _value;
			// Only Awake is sent on activation; OnEnable and OnDisable, which Unity sends when
			// activity changes, are never sent by this stub.
			Awaken();
		}

		public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);
		public Component AddComponent(Type _type) => Add(_type, true);

		public T[] GetComponentsInChildren<T>(bool _includeInactive)
		{
			var list = new List<T>();
			Collect(list, _includeInactive);
			return list.ToArray();
		}

		private void Collect<T>(List<T> _list, bool _includeInactive)
		{
			if (!_includeInactive && !activeInHierarchy)
				return;
			_list.AddRange(mComponents.OfType<T>());
			foreach (Transform child in transform.mChildren)
				child.gameObject.Collect(_list, _includeInactive);
		}

		internal Component Add(Type _type, bool _awake)
		{
			var c = (Component)Activator.CreateInstance(_type);
			c.mGameObject = this;
			mComponents.Add(c);
			if (_awake)
				Awaken();
			return c;
		}

		// Awake runs once, when the object is first active in the hierarchy.
		internal void Awaken()
		{
			if (!activeInHierarchy)
				return;
			foreach (MonoBehaviour b in mComponents.OfType<MonoBehaviour>().Where(_b => !_b.mAwoken).ToList())
			{
				b.mAwoken = true;
				b.Send("Awake");
			}
			foreach (Transform child in transform.mChildren.ToList())
				child.gameObject.Awaken();
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		public GameObject gameObject => mGameObject;
		public Transform transform => mGameObject.transform;
		public override string name { get => mGameObject.name; set => mGameObject.name = value; }
		public T GetComponent<T>() => mGameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool _includeInactive) => mGameObject.GetComponentsInChildren<T>(_includeInactive);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		private static readonly Dictionary<(Type, string), MethodInfo> sMessages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Runs the routine to its first yield at once.</summary>
		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			var c = new Coroutine(this, _routine);
			Engine.sCoroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.sCoroutines.Where(_c => _c.mOwner == this))
				c.mDone = true;
		}

		// Messages are found by name, public or private, the most derived first.
		internal void Send(string _message)
		{
			if (!sMessages.TryGetValue((GetType(), _message), out MethodInfo m))
			{
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				sMessages[(GetType(), _message)] = m;
			}
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float mSeconds; public WaitForSeconds(float _seconds) { mSeconds = _seconds; } }
	public sealed class WaitForSecondsRealtime : YieldInstruction { internal readonly float mSeconds; public WaitForSecondsRealtime(float _seconds) { mSeconds = _seconds; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour mOwner;
		private readonly IEnumerator mRoutine;
		internal bool mDone;
		private object mWait;
		private int mFrame;
		private float mUntil;

		internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			mOwner = _owner;
			mRoutine = _routine;
		}

		internal bool Ready(bool _endOfFrame)
		{
			if (mWait is WaitForEndOfFrame)
				return _endOfFrame;
			if (_endOfFrame)
				return false;
			if (mWait is Coroutine c)
				return c.mDone;
			if (mWait is WaitForSeconds)
				return Time.time >= mUntil;
			if (mWait is WaitForSecondsRealtime)
				return Time.unscaledTime >= mUntil;
			// Any other yielded value, including a nested IEnumerator that Unity would run as a
			// coroutine, just waits one frame here.
			return Time.frameCount > mFrame;
		}

		internal void Step()
		{
			if (!mRoutine.MoveNext())
			{
				mDone = true;
				return;
			}
			mWait = mRoutine.Current;
			mFrame = Time.frameCount;
			if (mWait is WaitForSeconds s)
				mUntil = Time.time + s.mSeconds;
			else if (mWait is WaitForSecondsRealtime r)
				mUntil = Time.unscaledTime + r.mSeconds;
		}
	}

	/// <summary>What the engine's player loop does, called by the host.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static readonly List<GameObject> sDestroys = new List<GameObject>();

		/// <summary>One frame: time advances, Update runs, coroutines advance, then the destroys of the frame happen.</summary>
		public static void Step(float _deltaTime)
		{
			Time.deltaTime = Time.unscaledDeltaTime = _deltaTime;
			Time.time += _deltaTime;
			Time.unscaledTime += _deltaTime;
			Time.frameCount++;
			// Only Update and coroutines run each frame; Start and LateUpdate, which Unity sends,
			// are never sent here.
			foreach (GameObject go in sObjects.ToList())
				foreach (MonoBehaviour b in go.mComponents.OfType<MonoBehaviour>().ToList())
					if (!go.mDestroyed && go.activeInHierarchy && b.enabled)
						b.Send("Update");
			RunCoroutines(false);
			RunCoroutines(true);
			foreach (GameObject go in sDestroys.ToList())
				Kill(go);
			sDestroys.Clear();
		}

		private static void RunCoroutines(bool _endOfFrame)
		{
			foreach (Coroutine c in sCoroutines.ToList())
			{
				// Coroutines stop when their object is destroyed or deactivated.
				if (c.mOwner == null || !c.mOwner.gameObject.activeInHierarchy)
					c.mDone = true;
				else if (!c.mDone && c.Ready(_endOfFrame))
					c.Step();
			}
			sCoroutines.RemoveAll(_c => _c.mDone);
		}

		private static void Kill(GameObject _go)
		{
			if (_go.mDestroyed)
				return;
			_go.transform.mParent?.mChildren.Remove(_go.transform);
			foreach (Transform child in _go.transform.mChildren.ToList())
				Kill(child.gameObject);
			// OnDestroy goes to every behaviour here, even one that never woke, whereas Unity
			// sends it only to objects that were once active.
			foreach (Component c in _go.mComponents)
			{
				(c as MonoBehaviour)?.Send("OnDestroy");
				c.mDestroyed = true;
			}
			_go.mDestroyed = true;
			sObjects.Remove(_go);
		}
	}
}
