// Stand-in for the Unity player loop and scene manager. The host (the example or a test) registers a
// builder per scene index, loads a scene and runs frames; Awake, Start, Update, OnDestroy,
// OnApplicationPause, coroutines, Invoke, deferred Destroy and scene loads work as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame
	{
	}

	public static class Host
	{
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static readonly List<Coroutine> _routines = new List<Coroutine>();
		private static readonly List<Tuple<MonoBehaviour, string, float>> _invokes = new List<Tuple<MonoBehaviour, string, float>>();
		private static readonly List<Object> _doomed = new List<Object>();
		private static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
		private static readonly Dictionary<Tuple<Type, string>, MethodInfo> _methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		private static bool _loading;
		private static int _nextLevel = -1;
		private static int _frameCount;

		public static int exceptionCount;
		public static bool quit;

		public static void RegisterScene(int index, Action build) { _scenes[index] = build; }

		// Destroys every object, the kept ones too, and forgets the saved prefs: a fresh start.
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			_routines.Clear();
			_invokes.Clear();
			_doomed.Clear();
			keysDown.Clear();
			PlayerPrefs.DeleteAll();
			_nextLevel = -1;
			exceptionCount = 0;
			quit = false;
			Time.timeScale = 1f;
			Time.time = 0f;
		}

		public static void LoadScene(int index)
		{
			foreach (GameObject go in roots.ToArray())
			{
				if (!go.dontDestroy) DestroyNow(go);
			}
			Application.loadedLevel = index;
			_loading = true;
			try { _scenes[index](); }
			finally { _loading = false; }
			foreach (GameObject go in roots.ToArray()) Wake(go);
		}

		// Marks a built object as a prefab: kept out of the scene, so it never wakes or updates.
		public static GameObject Prefab(GameObject go)
		{
			roots.Remove(go);
			go.asset = true;
			return go;
		}

		/// <summary>
		/// A frame sends Start, then Update, resumes coroutines, fires due invokes and then runs
		/// end-of-frame coroutines; unlike Unity's loop, no FixedUpdate or LateUpdate is sent.
		/// </summary>
		public static void Frame(float deltaTime = FrameTime)
		{
			_frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live)
			{
				if (Alive(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (Alive(b)) Call(b, "Update");
			}
			foreach (Coroutine r in _routines.ToArray())
			{
				WaitForSeconds seconds = r.wait as WaitForSeconds;
				// Only WaitForSeconds and WaitForEndOfFrame are recognised, so any other yielded
				// value resumes on the next frame. A yielded Coroutine is among these: Unity would
				// wait for that routine to finish.
				if (r.frame != _frameCount && !(r.wait is WaitForEndOfFrame) && (seconds == null || Time.time >= r.until)) Step(r);
			}
			foreach (Tuple<MonoBehaviour, string, float> invoke in _invokes.ToArray())
			{
				if (Time.time < invoke.Item3) continue;
				_invokes.Remove(invoke);
				if (invoke.Item1 != null) Call(invoke.Item1, invoke.Item2);
			}
			foreach (Coroutine r in _routines.ToArray())
			{
				if (r.wait is WaitForEndOfFrame) Step(r);
			}
			_routines.RemoveAll(r => r.done);

			foreach (Object o in _doomed.ToArray()) DestroyNow(o);
			_doomed.Clear();
			if (_nextLevel >= 0)
			{
				int level = _nextLevel;
				_nextLevel = -1;
				LoadScene(level);
			}
		}

		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - 0.0001f; t += FrameTime) Frame();
		}

		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
			Frame();
			keysDown.Clear();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", paused);
		}

		// Every behaviour on an active object of the scene, the kept objects included.
		public static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in roots.ToArray()) Collect(go, list);
			return list;
		}

		private static void Collect(GameObject go, List<MonoBehaviour> list)
		{
			if (!go.active) return;
			list.AddRange(go.components.OfType<MonoBehaviour>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
		}

		private static bool Alive(MonoBehaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		internal static void RequestLevel(int index) { _nextLevel = index; }

		/// <summary>
		/// Wake sends only Awake; Unity sends OnEnable after it, and that never happens here.
		/// </summary>
		internal static void Wake(GameObject go)
		{
			if (_loading || !go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (b.awoken || b.destroyed) continue;
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static void Call(Component target, string methodName, params object[] args)
		{
			MethodInfo method = Find(target.GetType(), methodName);
			if (method == null) return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			}
			catch (Exception e)
			{
				Report(e is TargetInvocationException ? e.InnerException : e);
			}
		}

		private static MethodInfo Find(Type type, string methodName)
		{
			Tuple<Type, string> key = Tuple.Create(type, methodName);
			MethodInfo method;
			if (!_methods.TryGetValue(key, out method))
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = type; t != null && method == null; t = t.BaseType) method = t.GetMethods(flags).FirstOrDefault(m => m.Name == methodName);
				_methods[key] = method;
			}
			return method;
		}

		private static void Report(Exception e)
		{
			exceptionCount++;
			string at = (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + at);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine r = new Coroutine { owner = owner, routine = routine };
			_routines.Add(r);
			Step(r);
			return r;
		}

		private static void Step(Coroutine r)
		{
			r.frame = _frameCount;
			if (r.done || r.owner == null)
			{
				r.done = true;
				return;
			}
			try
			{
				if (!r.routine.MoveNext())
				{
					r.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Report(e);
				r.done = true;
				return;
			}
			r.wait = r.routine.Current;
			WaitForSeconds seconds = r.wait as WaitForSeconds;
			if (seconds != null) r.until = Time.time + seconds.seconds;
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time)
		{
			_invokes.Add(Tuple.Create(owner, methodName, Time.time + time));
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !_doomed.Contains(obj)) _doomed.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component component = (Component)obj;
				if (component is MonoBehaviour && ((MonoBehaviour)component).awoken) Call(component, "OnDestroy");
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (b.awoken) Call(b, "OnDestroy");
			}
			foreach (Component component in go.components) component.destroyed = true;
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			else roots.Remove(go);
		}

		// Copies a hierarchy as Unity does: new component instances with their public fields copied,
		// references into the copied hierarchy pointing at the copy; Awake once all is copied.
		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasLoading = _loading;
			_loading = true;
			GameObject copy = Clone(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			_loading = wasLoading;
			Wake(copy);
			return map[original];
		}

		private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's name, while Unity adds "(Clone)" to the name of the top
			// copy.
			GameObject go = new GameObject(source.name);
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				if (component is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.owner = go;
				go.components.Add(copy);
				map[component] = copy;
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject, map).transform.SetParent(go.transform);
			return go;
		}

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			// Only public fields are copied; Unity also copies private fields marked
			// SerializeField.
			foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!field.IsNotSerialized && !field.IsInitOnly) field.SetValue(to, Remap(field.GetValue(from), map));
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			Object mapped;
			if (!ReferenceEquals(obj, null)) return map.TryGetValue(obj, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value != null && value.GetType().IsSerializable && !(value is Delegate) && value.GetType().Assembly == typeof(Host).Assembly && value.GetType().IsClass)
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, map);
				return copy;
			}
			// Values of any other type, such as a delegate or a dictionary, are shared with the
			// original. Unity does not serialize those, so its copy keeps the value the field
			// initializer set.
			return value;
		}
	}
}
