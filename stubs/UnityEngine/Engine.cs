// Stand-in for the Unity engine: the host API and the player loop (frames, lifecycle, scheduling, scenes, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static float step = 1f / 30f;
		public static event Action<int> onLevelLoaded;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static int pendingLevel = -1;
		internal static bool building;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float at, repeat;
		}

		public static IEnumerable<GameObject> SceneObjects => objects.FindAll(g => !g.dead);

		public static void Reset(int seed = 1)
		{
			foreach (GameObject g in objects)
			{
				g.dead = true;
				foreach (Component c in g.comps)
					c.dead = true;
			}
			objects.Clear();
			behaviours.Clear();
			destroys.Clear();
			invokes.Clear();
			routines.Clear();
			scenes.Clear();
			prefabs.Clear();
			loads.Clear();
			pendingLevel = -1;
			building = false;
			Time.Reset();
			Input.Reset();
			Screen.SetSize(1024, 768);
			Application.level = 0;
			Random.rng = new System.Random(seed);
		}

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }

		public static void RegisterPrefab(string name, Object prefab) { prefabs[name] = prefab; }

		public static GameObject CreatePrefab(string name)
		{
			GameObject g = new GameObject(name);
			MakeAsset(g);
			return g;
		}

		internal static void MakeAsset(GameObject g)
		{
			g.asset = true;
			objects.Remove(g);
			foreach (Component c in g.comps)
				if (c is MonoBehaviour b)
					behaviours.Remove(b);
			foreach (Transform child in g.transform.Children())
				MakeAsset(child.gameObject);
		}

		public static void LoadLevel(int index)
		{
			Action build;
			if (!scenes.TryGetValue(index, out build))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.dead && g.transform.parent == null && !g.keep)
					Kill(g);
			Application.level = index;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.awoken && !b.dead && b.gameObject.activeInHierarchy)
					Wake(b);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.dead && b.gameObject.activeInHierarchy)
					Call(b, "OnLevelWasLoaded", index);
			foreach (AsyncOperation op in loads)
				op.isDone = true;
			loads.Clear();
			onLevelLoaded?.Invoke(index);
		}

		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += step)
				Step();
		}

		public static void Step()
		{
			Time.Advance(step);
			StartPass();
			float dt = Time.deltaTime, now = Time.time;
			while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= now + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Time.time = Time.fixedTime;
				Pass("FixedUpdate");
			}
			Time.deltaTime = dt;
			Time.time = now;
			StartPass();
			Pass("Update");
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner.dead || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
				else if (Ready(c))
					Advance(c);
			}
			routines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.dead)
					invokes.Remove(i);
				else if (Time.time >= i.at - 1e-5f)
				{
					if (i.repeat > 0f)
						i.at += i.repeat;
					else
						invokes.Remove(i);
					Call(i.owner, i.method);
				}
			}
			Pass("LateUpdate");
			Predicate<KeyValuePair<Object, float>> due = d => Time.time >= d.Value - 1e-5f;
			List<KeyValuePair<Object, float>> doomed = destroys.FindAll(due);
			destroys.RemoveAll(due);
			foreach (KeyValuePair<Object, float> d in doomed)
				Kill(d.Key);
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
			Input.EndFrame();
		}

		static void StartPass()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && !b.started && b.enabled && !b.dead && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.enabled && !b.dead && b.gameObject.activeInHierarchy)
					Call(b, message);
		}

		// ---------- lifecycle

		internal static void Wake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.dead && b.gameObject.activeInHierarchy)
				Call(b, "OnEnable");
		}

		// A GameObject became active (on) or inactive in the hierarchy: its subtree's active objects get messages.
		internal static void ActiveChanged(GameObject g, bool on)
		{
			if (g.asset)
				return;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.dead)
					continue;
				if (on && !b.awoken)
				{
					if (!building)
						Wake(b);
				}
				else if (b.awoken && b.enabled)
					Call(b, on ? "OnEnable" : "OnDisable");
				if (!on)
					StopRoutines(b);
			}
			foreach (Transform child in g.transform.Children())
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, on);
		}

		/// <summary>
		/// Destroying a Transform does nothing here and logs nothing. Unity refuses it with an
		/// error.
		/// </summary>
		internal static void Kill(Object o)
		{
			if (o == null)
				return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Gather(g, tree);
				foreach (GameObject x in tree)
					foreach (Component c in x.comps.ToArray())
						if (c is MonoBehaviour b && b.awoken && b.enabled && x.activeInHierarchy)
							Call(b, "OnDisable");
				foreach (GameObject x in tree)
					foreach (Component c in x.comps.ToArray())
						if (c is MonoBehaviour b && b.awoken)
							Call(b, "OnDestroy");
				g.transform.SetParentRaw(null);
				foreach (GameObject x in tree)
				{
					x.dead = true;
					objects.Remove(x);
					foreach (Component c in x.comps)
					{
						c.dead = true;
						if (c is MonoBehaviour b)
							behaviours.Remove(b);
					}
				}
			}
			else if (o is Component c && !(o is Transform))
			{
				if (c is MonoBehaviour b && b.awoken)
				{
					if (b.enabled && c.gameObject.activeInHierarchy)
						Call(b, "OnDisable");
					Call(b, "OnDestroy");
					behaviours.Remove(b);
				}
				c.gameObject.comps.Remove(c);
				c.dead = true;
			}
			else if (!(o is Component))
				o.dead = true;
		}

		static void Gather(GameObject g, List<GameObject> tree)
		{
			tree.Add(g);
			foreach (Transform child in g.transform.Children())
				Gather(child.gameObject, tree);
		}

		// ---------- messages

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(All))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						if (m.GetParameters().Length == 0)
							break;
					}
			return methods[(type, name)] = found;
		}

		// Calls a message by name with 0 or 1 argument; an IEnumerator result runs as a coroutine.
		internal static bool Call(Object target, string name, object arg = null)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null)
				return false;
			try
			{
				object r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				// Any message that returns an IEnumerator starts a coroutine here. Unity allows
				// this only for some messages, such as Start, and refuses it for Update.
				if (r is IEnumerator e && target is MonoBehaviour b)
					StartRoutine(b, e);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogError(ex.InnerException);
			}
			catch (ArgumentException ex)
			{
				Debug.LogError(ex.Message);
			}
			return true;
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (!types.TryGetValue(name, out t))
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					if ((t = a.GetType(name)) != null)
						break;
				types[name] = t;
			}
			return t;
		}

		// ---------- coroutines

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in routines)
				if (c.owner == (object)owner)
					c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForSeconds)
				return Time.time >= c.until - 1e-5f;
			if (c.wait is Coroutine w)
				return w.done;
			if (c.wait is AsyncOperation op)
				return op.isDone;
			return Time.frameCount > c.frame;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception ex)
			{
				Debug.LogError(ex);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				if (c.waiter != null && !c.waiter.done && c.waiter.wait == c)
					Advance(c.waiter);
				return;
			}
			object w = c.routine.Current;
			if (w is IEnumerator nested)
				w = StartRoutine(c.owner, nested);
			if (w is Coroutine child)
				child.waiter = c;
			if (w is WaitForSeconds s)
				c.until = Time.time + s.seconds;
			c.wait = w;
			c.frame = Time.frameCount;
		}

		// ---------- Instantiate

		internal static Object Clone(Object original, bool posed, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, 0);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = posed ? position : source.transform.position;
			root.transform.localRotation = posed ? rotation : source.transform.rotation;
			if (root.activeSelf)
				ActiveChanged(root, true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeFlag = s.activeFlag };
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.SetParentRaw(parent);
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			foreach (Component c in s.comps)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				if (n is MonoBehaviour b)
					behaviours.Add(b);
				map[c] = n;
			}
			foreach (Transform child in s.transform.Children())
				CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		// Copies the fields Unity serializes: public or [SerializeField], not [NonSerialized], static, const or readonly.
		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serialized(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static bool Serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly)
				return t.IsValueType;
			return t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract;
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			// A null stays null in the clone here. Unity's serializer has no null for fields of a
			// [Serializable] class type and gives the clone a fresh default instance instead.
			if (v == null)
				return null;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.Assembly == typeof(Object).Assembly)
				return v;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			if (v is IList l)
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object x in l)
					r.Add(CopyValue(x, map, depth));
				return r;
			}
			if (depth > 7)
				return null;
			object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
