// The console host: it does the engine's part that Unity does in the game (prefab layouts, frames, input), no more.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using SOLVITIX;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// Holds one scene at a time. Build registers the prefab layouts and makes the manager roots,
	/// Run parses one command and then advances one frame, and Screen prints what is active under
	/// Canvas. Canvas and sScene are replaced on each Build.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// One frame in seconds, about 0.0333. Wait turns seconds into a count of these, so wait 1
		/// runs 30 frames.
		/// </summary>
		public const float FRAME = 1f / 30f;
		public static RectTransform Canvas;
		/// <summary>wait sleeps between frames, so that rules timed by the clock hold as well.</summary>
		public static bool RealTime = true;
		/// <summary>
		/// The roots made by the last Build, which the next Build destroys; null before the first
		/// Build.
		/// </summary>
		private static GameObject[] sScene;

		#region LAYOUTS
		/// <summary>Registers every prefab layout once, then builds a new game scene in place of the last one.</summary>
		public static void Build()
		{
			// The ToastMsg layout marks that registration has already happened, so a later Build
			// only rebuilds the scene and does not register the layouts a second time.
			if (Resources.Load("Prefabs/Menu/ToastMsg") == null)
			{
				// Popup layouts go under Prefabs/Popup/, which Show and Popup.Make look up first.
				foreach (Type t in new[] { typeof(PopupCSCenter), typeof(PopupComingSoon), typeof(PopupContinue), typeof(PopupDailyBonus), typeof(PopupExit),
					typeof(PopupGameOver), typeof(PopupGoldShop), typeof(PopupHelp), typeof(PopupIndicator), typeof(PopupItemShop), typeof(PopupLanguage),
					typeof(PopupOption), typeof(PopupPause), typeof(PopupReview), typeof(PopupSkillCharge), typeof(PopupStageClear), typeof(PopupYesNo) })
					Prefab("Prefabs/Popup/", t);
				// Menu layouts, which Show opens only when no popup of that name is registered.
				foreach (Type t in new[] { typeof(ToastMsg), typeof(StageItem), typeof(UIImgNum) })
					Prefab("Prefabs/Menu/", t);
			}
			// On the first call sScene is null and nothing is destroyed.
			foreach (GameObject go in sScene ?? new GameObject[0])
				Object.Destroy(go);
			Engine.Step(0f);
			Canvas = (RectTransform)new GameObject("Canvas").transform;
			// The character node cha_shark is added under the already filled player, with body and
			// fin images as its children.
			GameObject player = Scene(typeof(PlayerManager));
			Transform shark = Node("cha_shark", player.transform).transform;
			Make(typeof(Image), "body", shark);
			Make(typeof(Image), "fin", shark);
			// Only these roots are kept for the next Build to destroy; their children go with
			// them.
			sScene = new[] { Canvas.gameObject, player, Scene(typeof(SkillManager)), Scene(typeof(ButtonManager)), Scene(typeof(ParticleManager)) };
		}

		/// <summary>
		/// A root object named after the type, with that component added and filled by Make.
		/// </summary>
		private static GameObject Scene(Type _type) => ((Component)Make(_type, _type.Name, null)).gameObject;

		/// <summary>
		/// The root is deactivated before the component is added and filled, and it is registered
		/// while inactive; Show activates the instance it makes.
		/// </summary>
		private static void Prefab(string _dir, Type _type)
		{
			var root = new GameObject(_type.Name);
			root.SetActive(false);
			Fill(root.AddComponent(_type));
			Resources.Register(_dir + _type.Name, root);
		}

		/// <summary>
		/// With false, the local position is kept, so positions set later are relative to the
		/// parent; a null parent makes a root.
		/// </summary>
		private static GameObject Node(string _name, Transform _parent)
		{
			var go = new GameObject(_name);
			go.transform.SetParent(_parent, false);
			return go;
		}

		/// <summary>A child named after the field that holds what the field's type asks for; a sprite is a blank placeholder.</summary>
		private static object Make(Type _type, string _name, Transform _parent)
		{
			// A Sprite is not a component, so it gets no object; its name, taken from the field,
			// is what Screen prints in brackets.
			if (_type == typeof(Sprite))
				return new Sprite(_name, 100f, 100f);
			GameObject go = Node(_name, _parent);
			// GameObject and Transform fields get the bare node, with no component added.
			if (_type == typeof(GameObject))
				return go;
			if (typeof(Transform).IsAssignableFrom(_type))
				return go.transform;
			Component c = go.AddComponent(_type);
			// A made Image gets a sprite named after itself, so Screen can show it.
			if (c is Image img)
				img.sprite = new Sprite(_name, 100f, 100f);
			// Fill runs on the new component too, so its own serialized fields get children in
			// turn.
			Fill(c);
			return c;
		}

		/// <summary>Sets the serialized fields as the editor does, by name: what Given says, else a made part; arrays hold three unless given.</summary>
		private static void Fill(Component _c)
		{
			Dictionary<string, object> given = Given(_c);
			// Walks from the concrete type up to Component, one level's declared fields at a time,
			// so that private serialized fields of base classes are found too.
			for (Type t = _c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// For an array field, the element type decides whether it is filled: Text[] is
					// filled, int[] is not.
					Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					// Only public or [SerializeField] fields of a UnityEngine.Object type that are
					// still null get filled; anything already set stays.
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !typeof(Object).IsAssignableFrom(type) || f.GetValue(_c) != null)
						continue;
					// value stays null when Given has no entry for the field.
					given.TryGetValue(f.Name, out object value);
					// An int from Given is taken as the length, and an array from Given is used as
					// it is. Example: mIcons = 6 makes mIcons0 to mIcons5, while an array field x
					// with no entry gets x0, x1 and x2.
					if (f.FieldType.IsArray && !(value is Array))
					{
						var array = Array.CreateInstance(type, value as int? ?? 3);
						for (int i = 0; i < array.Length; ++i)
							array.SetValue(Make(type, f.Name + i, _c.transform), i);
						value = array;
					}
					// A non-array field with no entry gets a made part named after the field.
					f.SetValue(_c, value ?? Make(f.FieldType, f.Name, _c.transform));
				}
		}

		/// <summary>What a layout holds beyond one part a field: lengths, lists, names the code looks up, labels.</summary>
		private static Dictionary<string, object> Given(Component _c)
		{
			var given = new Dictionary<string, object>();
			Transform t = _c.transform;
			switch (_c)
			{
				// A gamma node under the popup, and a ChaBoss object with a disabled Animator that
				// is made as a root rather than a child.
				case PopupGameOver _:
					Node("gamma", t);
					var boss = new GameObject("ChaBoss");
					boss.AddComponent<Animator>().enabled = false;
					given["mChaBoss"] = boss;
					break;
				case PopupStageClear _:
					Node("gamma", t);
					// Panel/Panel holds two particle ranges at x -200 and 200, both at y 300.
					Transform panel = Node("Panel", Node("Panel", t).transform).transform;
					Node("ParticleRange1", panel).transform.localPosition = new Vector3(-200f, 300f, 0f);
					Node("ParticleRange2", panel).transform.localPosition = new Vector3(200f, 300f, 0f);
					break;
				case PopupGoldShop _:
					// One blank sprite for each distinct non-empty tag icon name in the IAP books,
					// so books sharing a name share one sprite.
					given["mImgTags"] = IAP.GetBooks().Select(_b => _b.TAG_ICON).Where(_n => !string.IsNullOrEmpty(_n)).Distinct().Select(_n => new Sprite(_n, 100f, 100f)).ToArray();
					// The row prefab sits under a List child of the popup.
					given["mPrefab"] = Row(typeof(GoldShopItem), Node("List", t).transform);
					break;
				case PopupLanguage _:
					given["mPrefab"] = Row(typeof(LanguageItem), Node("List", t).transform);
					break;
				case PopupHelp _:
					// The scroll rect is made first so that the story label, the help label and
					// the row prefab can sit under its content.
					var scroll = (ScrollRect)Make(typeof(ScrollRect), "mScrollRect", t);
					given["mIcons"] = 6;
					given["mScrollRect"] = scroll;
					// Label returns the UITextFont; the first Text found under it, inactive ones
					// included, fills the field.
					given["mTextStory"] = Label("mTextStory", scroll.content, 4).GetComponentsInChildren<Text>(true)[0];
					given["mTextHelp"] = Label("mTextHelp", scroll.content, 5).GetComponentsInChildren<Text>(true)[0];
					given["mPrefab"] = Row(typeof(HelpItem), scroll.content);
					break;
				case PopupOption _:
					// Labels carry text ids through the private mTextID field.
					Label("Title", t, 2);
					// mTextLastSaveTime is a second UITextFont nested under the LastSave label.
					given["mTextLastSaveTime"] = Make(typeof(UITextFont), "mTextLastSaveTime", Label("LastSave", t, 3).transform);
					break;
				case PopupDailyBonus _:
					// One icon for each gift kind: four, from GOLD to ITEM3.
					given["mIcons"] = Enum.GetValues(typeof(DailyGift.eType)).Length;
					break;
				case PopupSkillCharge _:
					given["mSprites"] = 5;
					break;
				case StageItem _:
					given["mButtons"] = 2;
					// The first sprite is named star_empty and the second star_full.
					given["mSpriteStars"] = new[] { new Sprite("star_empty", 40f, 40f), new Sprite("star_full", 40f, 40f) };
					break;
				case UIImgNum _:
					// Ten sprites named 0 to 9, so index i holds the sprite named i; the row
					// prefab is a plain Image.
					given["mSpriteNums"] = Enumerable.Range(0, 10).Select(_i => new Sprite(_i.ToString(), 30f, 38f)).ToArray();
					given["mPrefab"] = Row(typeof(Image), t);
					break;
				case ParticleManager _:
					given["mResults"] = 4;
					break;
			}
			return given;
		}

		/// <summary>A list row: the prefab of that component under the list's parent.</summary>
		private static RectTransform Row(Type _type, Transform _list) => (RectTransform)((Component)Make(_type, _type.Name, _list)).transform;

		/// <summary>
		/// Makes a UITextFont and then writes its private mTextID by reflection, after Fill has
		/// run.
		/// </summary>
		private static UITextFont Label(string _name, Transform _parent, int _textID)
		{
			var label = (UITextFont)Make(typeof(UITextFont), _name, _parent);
			typeof(UITextFont).GetField("mTextID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(label, _textID);
			return label;
		}
		#endregion // LAYOUTS

		#region COMMANDS
		/// <summary>Runs one command line, then one frame.</summary>
		public static void Run(string _line)
		{
			// Splits on whitespace, with a quoted span counting as one word and its quotes
			// dropped: show X "Are you sure" 3 gives show, X, Are you sure, 3.
			string[] words = Regex.Matches(_line, "\"[^\"]*\"|\\S+").Select(_m => _m.Value.Trim('"')).ToArray();
			// A blank line runs no frame.
			if (words.Length == 0)
				return;
			// A bad number makes int.Parse or float.Parse throw before the frame step; Program
			// prints the error.
			if (words[0] == "show" && words.Length > 1)
				Show(words[1], words.Skip(2).ToArray());
			else if (words[0] == "click" && words.Length > 1)
				Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
			else if (words[0] == "wait" && words.Length > 1)
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			else
				Console.WriteLine("commands: show <Name> [arg ...] | click <Method> [n] | wait <seconds>");
			// One frame after every command, unknown ones included.
			Engine.Step(FRAME);
		}

		/// <summary>Opens the prefab and calls its Show (or Set) that takes that many typed arguments, its own first, then the one with most callbacks.</summary>
		public static Component Show(string _name, params string[] _args)
		{
			Component target;
			// A name registered as a popup wins over a menu prefab of the same name.
			if (Resources.Load("Prefabs/Popup/" + _name) != null)
				target = Popup.Make<Popup>(_name);
			else
			{
				// Menu prefabs are registered inactive, so the instance is activated after it is
				// put under Canvas; the first MonoBehaviour on its root becomes the target.
				var go = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Menu/" + _name));
				go.transform.SetParent(Canvas, false);
				go.SetActive(true);
				target = go.GetComponent<MonoBehaviour>();
			}
			Type type = target.GetType();
			// Show is used when the type has any public method of that name, Set otherwise.
			string name = type.GetMethods().Any(_m => _m.Name == "Show") ? "Show" : "Set";
			// Only overloads whose count of typed parameters equals the number of words qualify.
			// Ties go first to those declared on the type itself, then to those with more
			// parameters filled here. Example: Popup.Show(RectTransform) and Show(RectTransform,
			// Action) both take zero words, and the second wins. First throws when none match.
			MethodInfo method = type.GetMethods().Where(_m => _m.Name == name && _m.GetParameters().Count(Typed) == _args.Length)
				.OrderByDescending(_m => _m.DeclaringType == type).ThenByDescending(_m => _m.GetParameters().Count(_p => !Typed(_p))).First();
			// k walks _args in parameter order and advances only on typed parameters.
			int k = 0;
			// RectTransform gets Canvas, while Action and Action<int> get callbacks that print the
			// parameter's name.
			object[] values = method.GetParameters().Select(_p => _p.ParameterType == typeof(RectTransform) ? Canvas
				: _p.ParameterType == typeof(Action) ? (Action)(() => Console.WriteLine(_p.Name + " called"))
				: _p.ParameterType == typeof(Action<int>) ? (Action<int>)(_n => Console.WriteLine(_p.Name + " called " + _n))
				: Parse(_args[k++], _p.ParameterType)).ToArray();
			// DoNotWrapExceptions lets the method's own exception reach the caller instead of a
			// TargetInvocationException.
			method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
			return target;
		}

		/// <summary>
		/// Parameters that Show fills itself, which take no word from the command.
		/// </summary>
		private static bool Typed(ParameterInfo _p) => _p.ParameterType != typeof(RectTransform) && !typeof(Delegate).IsAssignableFrom(_p.ParameterType);

		/// <summary>
		/// Enums parse by member name, case-sensitive; other types use invariant-culture
		/// conversion, so 1.5 reads the same in any locale.
		/// </summary>
		private static object Parse(string _word, Type _type) => _type.IsEnum ? Enum.Parse(_type, _word) : Convert.ChangeType(_word, _type, CultureInfo.InvariantCulture);

		/// <summary>Calls the public method on the n-th component that has it, under the topmost active object on the canvas that has one.</summary>
		public static void Click(string _method, int _n = 0)
		{
			// Looks at Canvas's active children from the last, the topmost, back and takes the
			// first whose active components include one with a public parameterless method of that
			// name; _n picks among those in hierarchy order, so 1 means the second. First throws
			// when no child has the method, and an _n past the matches throws.
			MonoBehaviour target = Enumerable.Range(0, Canvas.childCount).Select(Canvas.GetChild).Where(_t => _t.gameObject.activeSelf).Reverse()
				.Select(_t => _t.GetComponentsInChildren<MonoBehaviour>().Where(_b => _b.GetType().GetMethod(_method, Type.EmptyTypes) != null).ToList())
				.First(_list => _list.Count > 0)[_n];
			target.GetType().GetMethod(_method, Type.EmptyTypes).Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		/// <summary>Runs frames of 1/30 s for that long.</summary>
		public static void Wait(float _seconds)
		{
			// The frame count is rounded: wait 1 gives 30 frames, and wait 0.01 gives none.
			for (int i = 0; i < Math.Round(_seconds / FRAME); ++i)
			{
				// With RealTime off, the frames run back to back without sleeping.
				if (RealTime)
					Thread.Sleep(TimeSpan.FromSeconds(FRAME));
				Engine.Step(FRAME);
			}
		}

		/// <summary>Every active object under the canvas, indented by depth.</summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			Print(Canvas, 0, sb);
			return sb.ToString();
		}

		private static void Print(Transform _t, int _depth, StringBuilder _sb)
		{
			// An inactive child is skipped with its whole subtree, because the recursion comes
			// after the check.
			for (int i = 0; i < _t.childCount; ++i)
			{
				Transform c = _t.GetChild(i);
				if (!c.gameObject.activeSelf)
					continue;
				_sb.Append(' ', _depth * 2).Append(c.name);
				// The position is printed only when it is not the origin.
				if (c.localPosition.x != 0f || c.localPosition.y != 0f || c.localPosition.z != 0f)
					_sb.Append(' ').Append(c.localPosition);
				if (c.GetComponent<Text>() is Text text)
					_sb.Append(" \"").Append(text.text).Append('"');
				if (c.GetComponent<Image>()?.sprite is Sprite sprite)
					_sb.Append(" [").Append(sprite.name).Append(']');
				// The colour is printed only when it is not white.
				if (c.GetComponent<Graphic>() is Graphic g && !g.color.Equals(Color.white))
					_sb.Append(' ').Append(g.color);
				_sb.AppendLine();
				Print(c, _depth + 1, _sb);
			}
		}
		#endregion // COMMANDS
	}
}
