// Stand-in for the Unity engine: the one class of its own, the host-facing driver (not a Unity API).
// It holds the world of the process, runs frames of a fixed step with Unity's messages, coroutines and a
// plain 2D overlap test, and gives the example host and the tests taps, pause and resume, prefabs and the
// scene print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Driver
	{
		public const float Step = 1f / 60f;

		/// <summary>Application.persistentDataPath: the OG_DATA_PATH setting, else ./savedata.</summary>
		public static string DataPath = Environment.GetEnvironmentVariable("OG_DATA_PATH") ?? Path.GetFullPath("savedata");
		/// <summary>Debug.isDebugBuild: the OG_DEV_BUILD setting (1), else false.</summary>
		public static bool DevelopmentBuild = Environment.GetEnvironmentVariable("OG_DEV_BUILD") == "1";
		public static bool Echo = true;
		public static readonly List<string> Log = new List<string>();
		static int FrameCount;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
		static readonly List<Routine> s_routines = new List<Routine>();
		static readonly List<(int frame, string target, string method, string arg)> s_messages = new List<(int, string, string, string)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();
		internal static readonly List<string> s_labels = new List<string>();
		static bool s_buildingPrefab;

		#region Host calls

		public static void Frame()
		{
			FrameCount++;
			Time.unscaledDeltaTime = Step;
			// Every frame lasts exactly Step (1/60 s) scaled by timeScale, unlike Unity, whose
			// frame time is measured and capped.
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (var m in s_messages.Where(m => m.frame <= FrameCount).ToList())
			{
				s_messages.Remove(m);
				GameObject target = Find(m.target);
				if (target != null) foreach (Component c in target.m_components.ToArray()) Send(c, m.method, m.arg);
			}
			foreach (Component c in Live()) if (c is MonoBehaviour && !c.m_started && Running(c)) { c.m_started = true; Send(c, "Start"); }
			// One FixedUpdate and one physics pass run per frame here, and none while the time
			// scale is 0; Unity runs as many fixed steps per frame as Time.fixedDeltaTime and the
			// elapsed time call for.
			if (Time.timeScale > 0) { Each("FixedUpdate"); Physics(); }
			Each("Update");
			Resume(false);
			s_labels.Clear();
			// OnGUI is sent once per frame here, while Unity sends it at least twice, for the
			// layout and the repaint events.
			Each("OnGUI");
			Resume(true);
			Input.s_mouseDown = false;
		}

		public static void Wait(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / Step); i > 0; i--) Frame();
		}

		/// <summary>A UI tap on the active object of that name: OnPointerDown, then the button's onClick.</summary>
		public static bool Tap(string name)
		{
			GameObject go = Find(name);
			if (go == null) return false;
			var data = new PointerEventData(EventSystem.current);
			foreach (Component c in go.m_components.ToArray()) if (c is IPointerDownHandler h && Running(c)) Guard(() => h.OnPointerDown(data));
			Button button = go.GetComponent<Button>();
			if (button != null && button.m_enabled) button.onClick.Invoke();
			return true;
		}

		/// <summary>A tap on the screen: the mouse button is down for the next frame.</summary>
		public static void TapScreen()
		{
			Input.s_mouseDown = true;
			Frame();
		}

		public static void Pause(bool paused)
		{
			foreach (Component c in Live()) if (c is MonoBehaviour && Running(c)) Send(c, "OnApplicationPause", paused);
		}

		/// <summary>What Java's UnitySendMessage does: the method is called by name on the object's scripts on a later frame.</summary>
		public static void UnitySendMessage(string target, string method, string arg, int afterFrames = 1)
		{
			s_messages.Add((FrameCount + afterFrames, target, method, arg));
		}

		/// <summary>The open keyboard gets this text and is done.</summary>
		public static void Type(string text)
		{
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.s_open;
			if (keyboard == null) { Print("Device", "No keyboard is open."); return; }
			TouchScreenKeyboard.s_open = null;
			keyboard.text = text;
			keyboard.done = true;
			Print("Device", "Keyboard done: \"" + text + "\"");
		}

		public static void AddPrefab(string name, Action<GameObject> build)
		{
			s_buildingPrefab = true;
			try
			{
				var root = new GameObject(name);
				build(root);
				s_prefabs[name] = root;
			}
			finally { s_buildingPrefab = false; }
		}

		public static GameObject Find(string name)
		{
			return s_objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public static string PrintScene()
		{
			var text = new StringBuilder();
			foreach (GameObject go in s_objects) if (go.transform.parent == null) Print(go, 0, text);
			foreach (string label in s_labels) text.AppendLine("GUI \"" + label + "\"");
			return text.ToString();
		}

		internal static void Print(string level, object message)
		{
			string line = "[" + level + "] " + message;
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		#endregion

		#region Objects

		internal static void Register(GameObject go)
		{
			go.m_inScene = !s_buildingPrefab;
			if (go.m_inScene) s_objects.Add(go);
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.m_inScene && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!c.m_awake) { c.m_awake = true; Send(c, "Awake"); }
			if (c is Behaviour b && b.m_enabled && c) Send(c, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (!go.m_inScene) return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (active) Wake(c);
				else if (c is Behaviour b && b.m_enabled && c.m_awake) { Send(c, "OnDisable"); StopCoroutines(c, null); }
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf) ActivationChanged(child.gameObject, active);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject.m_inScene && b.gameObject.activeInHierarchy && b.m_awake) Send(b, b.m_enabled ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object obj)
		{
			// Destruction happens at once here and OnDestroy is never sent, while Unity's
			// Object.Destroy defers the object's removal until after the current Update loop and
			// then calls OnDestroy.
			if (!obj) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				if (go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.m_enabled && c.m_awake && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
				StopCoroutines(c, null);
				c.gameObject.m_components.Remove(c);
				c.m_destroyed = true;
			}
			else obj.m_destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = go.transform.m_destroyed = true;
			s_objects.Remove(go);
			foreach (Component c in go.m_components) { c.m_destroyed = true; StopCoroutines(c, null); }
			foreach (Transform child in go.transform.m_children) MarkDestroyed(child.gameObject);
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in s_objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components) if (type.IsInstanceOfType(c) && c) return c;
			return null;
		}

		internal static Object Prefab(string name)
		{
			return s_prefabs.TryGetValue(name, out GameObject prefab) ? prefab : null;
		}

		/// <summary>A new, independent copy of the hierarchy whose references into it point into the copy.</summary>
		internal static Object Instantiate(Object original)
		{
			var map = new Dictionary<Object, Object>();
			bool building = s_buildingPrefab;
			s_buildingPrefab = true;
			GameObject copy = Clone((GameObject)original, null, map);
			s_buildingPrefab = building;
			foreach (var pair in map.ToList())
				if (pair.Value is Component c && !(c is Transform)) CopyFields((Component)pair.Key, c, map);
			if (building) return copy;
			foreach (GameObject go in map.Values.OfType<GameObject>()) { go.m_inScene = true; s_objects.Add(go); }
			if (copy.activeInHierarchy) ActivationChanged(copy, true);
			return copy;
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : System.Type.EmptyTypes);
			go.tag = source.tag;
			go.m_activeSelf = source.m_activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localEulerAngles = source.transform.localEulerAngles;
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Component c in source.m_components)
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_children) Clone(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Every instance field declared below MonoBehaviour is copied, including private,
			// non-serialized and delegate ones, with references into the hierarchy remapped;
			// Unity's Instantiate copies only serialized fields and leaves the rest as the new
			// object's constructor sets them.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Delegate d:
					return Delegate.Combine(Array.ConvertAll(d.GetInvocationList(), x =>
						x.Target is Object t && map.ContainsKey(t) ? Delegate.CreateDelegate(x.GetType(), map[t], x.Method) : x));
				case Button.ButtonClickedEvent e:
					var listeners = new Button.ButtonClickedEvent();
					foreach (Action a in e.m_listeners) listeners.m_listeners.Add((Action)Remap(a, map));
					return listeners;
				case IList list when value.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) copy.Add(Remap(item, map));
					return copy;
				default:
					return value;
			}
		}

		#endregion

		#region Messages

		static Component[] Live()
		{
			return s_objects.SelectMany(go => go.m_components).ToArray();
		}

		static bool Running(Component c)
		{
			return c && c.m_awake && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.m_enabled);
		}

		static void Each(string message)
		{
			foreach (Component c in Live()) if (c is MonoBehaviour && c.m_started && Running(c)) Send(c, message);
		}

		/// <summary>Calls the message by name, whatever its access; an exception is logged and the frame goes on.</summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			MethodInfo method = Method(c.GetType(), message);
			if (method == null) return;
			try { method.Invoke(c, method.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!s_methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; method == null && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				s_methods[(type, name)] = method;
			}
			return method;
		}

		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static void Print(GameObject go, int depth, StringBuilder text)
		{
			if (!go.m_activeSelf) return;
			Transform t = go.transform;
			text.Append(' ', depth * 2).Append(go.name).Append(' ').Append(Format(t.localPosition));
			if (t.localScale != Vector3.one) text.Append(" scale ").Append(Format(t.localScale));
			if (t.localEulerAngles.z != 0) text.Append(" rot ").Append(Format(t.localEulerAngles.z));
			foreach (Component c in go.m_components)
			{
				string description = c.Describe();
				if (description != null) text.Append(' ').Append(description);
			}
			text.AppendLine();
			foreach (Transform child in t.m_children) Print(child.gameObject, depth + 1, text);
		}

		internal static string Format(float value) { return (Math.Round(value, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture); }
		internal static string Format(Vector3 v) { return "(" + Format(v.x) + ", " + Format(v.y) + ")"; }
		internal static string Format(Color c) { return c == Color.white ? "" : " color=(" + Format(c.r) + "," + Format(c.g) + "," + Format(c.b) + "," + Format(c.a) + ")"; }
		internal static string Name(Object o) { return o ? o.name : "none"; }

		#endregion

		#region Coroutines

		sealed class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal string name;
			internal readonly Coroutine handle = new Coroutine();
			internal object wait;
			internal int frame;
			internal float until;

			internal bool Ready(bool endOfFrame)
			{
				switch (wait)
				{
					case WaitForEndOfFrame _: return endOfFrame;
					case WaitForSeconds _: return !endOfFrame && Time.time >= until;
					case Coroutine c: return !endOfFrame && c.done;
					case WWW www: return !endOfFrame && www.WaitUntilDone();
					default: return !endOfFrame && FrameCount > frame;
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			var routine = new Routine { owner = owner, body = body, name = name };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				routine.handle.done = true;
				return routine.handle;
			}
			s_routines.Add(routine);
			Advance(routine);
			return routine.handle;
		}

		static void Advance(Routine routine)
		{
			try
			{
				if (!routine.body.MoveNext()) { routine.handle.done = true; return; }
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				routine.handle.done = true;
				return;
			}
			routine.wait = routine.body.Current;
			routine.frame = FrameCount;
			if (routine.wait is WaitForSeconds seconds) routine.until = Time.time + seconds.m_seconds;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Routine routine in s_routines.ToArray()) if (!routine.handle.done && routine.Ready(endOfFrame)) Advance(routine);
			s_routines.RemoveAll(r => r.handle.done);
		}

		internal static void StopCoroutines(Component owner, string name)
		{
			foreach (Routine routine in s_routines) if (routine.owner == owner && (name == null || routine.name == name)) routine.handle.done = true;
		}

		#endregion

		#region Physics

		/// <summary>Each fixed step: OnTriggerEnter2D (either is a trigger) or OnCollisionEnter2D once, when two boxes start to overlap.</summary>
		static void Physics()
		{
			// Only box colliders are tested and only Enter messages are sent; Unity also sends the
			// Stay and Exit messages and reports contacts only where at least one collider has a
			// Rigidbody2D, which is not required here.
			BoxCollider2D[] boxes = Live().OfType<BoxCollider2D>().Where(b => Running(b)).ToArray();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					if (!boxes[i].Overlaps(boxes[j])) continue;
					touching.Add((boxes[i], boxes[j]));
					if (s_touching.Contains((boxes[i], boxes[j]))) continue;
					bool trigger = boxes[i].isTrigger || boxes[j].isTrigger;
					Enter(boxes[i], boxes[j], trigger);
					Enter(boxes[j], boxes[i], trigger);
				}
			s_touching = touching;
		}

		static void Enter(Collider2D self, Collider2D other, bool trigger)
		{
			foreach (Component c in self.gameObject.m_components.ToArray())
				if (c is MonoBehaviour && Running(c))
				{
					if (trigger) Send(c, "OnTriggerEnter2D", other);
					else Send(c, "OnCollisionEnter2D", new Collision2D(other));
				}
		}

		#endregion
	}
}
