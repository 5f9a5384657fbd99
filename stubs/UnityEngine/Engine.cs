// Stand-in for the Unity player loop: frames, scenes, messages, coroutines, invokes, destruction; the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		internal static int deferDepth;
		internal static double now;
		static List<Component> built;
		static int frame;
		static bool anyDestroyed;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
		}

		// ---- host side ----

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			loads.Clear();
			deferred.Clear();
			deferDepth = 0;
			built = null;
			frame = 0;
			now = 0;
			Time.time = 0f;
			Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Time.deltaTime = FixedStep;
			Application.loadedLevelName = "";
			Application.quit = false;
			Resources.cache.Clear();
			// A fixed seed repeats the same random numbers on every run; Unity seeds its generator
			// differently at each start.
			Random.rng = new System.Random(0);
		}

		public static void Frame()
		{
			frame++;
			// Each frame lasts the fixed step times timeScale however long it really takes, where
			// Unity measures every frame: at timeScale 0.5 a frame is 1/60 s.
			Time.deltaTime = FixedStep * Time.timeScale;
			now += Time.deltaTime;
			Time.time = (float)now;
			// Real time moves by the fixed step too, not by the wall clock as in Unity, and
			// timeScale leaves it alone.
			Time.realtimeSinceStartup += FixedStep;
			bool startedAny = true;
			while (startedAny)
			{
				startedAny = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (!b.live || b.started || b.destroyed) continue;
					b.started = startedAny = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if (routine != null) StartCoroutine(b, routine, null);
				}
			}
			// Of the per-frame messages a frame sends only Start, Update and LateUpdate, with
			// invokes, coroutines and animation events run between the last two; FixedUpdate and
			// OnGUI never come from it.
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (b.live && b.started && !b.destroyed) Call(b, "Update");
			RunInvokes();
			RunCoroutines();
			Animation.Advance();
			foreach (MonoBehaviour b in all)
				if (b.live && b.started && !b.destroyed) Call(b, "LateUpdate");
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			KeyValuePair<string, AsyncOperation>[] pending = loads.ToArray();
			loads.Clear();
			foreach (KeyValuePair<string, AsyncOperation> l in pending)
			{
				Load(l.Key, l.Value.additive);
				l.Value.done = true;
			}
			if (anyDestroyed)
			{
				anyDestroyed = false;
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
			}
			if (WWW.pending > 0) System.Threading.Thread.Sleep(1);
		}

		// As RunUntil: frames while a WWW is pending wait on the network and don't count.
		public static void Run(float seconds)
		{
			RunUntil(() => false, seconds);
		}

		// Frames while a WWW is pending count against 20 s of real time instead of the simulated budget.
		public static bool RunUntil(Func<bool> done, float maxSeconds = 60f)
		{
			double simulated = 0, waited = 0;
			System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
			while (true)
			{
				bool waiting = WWW.pending > 0;
				clock.Restart();
				Frame();
				if (done()) return true;
				if (waiting) waited += clock.Elapsed.TotalSeconds;
				else simulated += FixedStep;
				if (simulated >= maxSeconds || waited >= 20.0) return false;
			}
		}

		// "Handler" reaches every script that has it; "Type.Handler" only the scripts of that type, as a button's target.
		public static int Send(string handler)
		{
			int count = 0, dot = handler.IndexOf('.');
			string type = dot < 0 ? null : handler.Substring(0, dot);
			handler = handler.Substring(dot + 1);
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.destroyed || !b.on || !b.go.activeInHierarchy || (type != null && b.GetType().Name != type)) continue;
				MethodInfo m = FindMethod(b.GetType(), handler, 0);
				if (m == null) continue;
				count++;
				Invoke(m, b, null);
			}
			return count;
		}

		public static List<T> FindAll<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T) list.Add((T)c);
			return list;
		}

		// ---- messages ----

		internal static void Added(Component c)
		{
			if (built != null && !(c is Transform)) built.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			b.Refresh();
		}

		internal static void RefreshTree(GameObject g)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			Gather(g, list);
			foreach (MonoBehaviour b in list) b.Refresh();
		}

		static void Gather(GameObject g, List<MonoBehaviour> list)
		{
			foreach (Component c in g.components)
				if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (Transform t in g.transform.children) Gather(t.go, list);
		}

		internal static void Flush()
		{
			if (deferDepth > 0) return;
			List<MonoBehaviour> list = deferred;
			deferred = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in list)
			{
				b.deferred = false;
				b.Refresh();
			}
		}

		// The most-derived method of that name, private ones included (argc < 0: any parameters).
		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, argc), out found)) return found;
			for (Type k = type; found == null && k != null && k != typeof(object) && k.Namespace != "UnityEngine"; k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && (argc < 0 || m.GetParameters().Length == argc)) { found = m; break; }
			methods[(type, name, argc)] = found;
			return found;
		}

		// Sends a message as Unity does: a method with no parameters is called without the value.
		internal static object Call(object target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name, -1);
			if (m == null) return null;
			int n = m.GetParameters().Length;
			if (n != 0 && n != args.Length) return null;
			return Invoke(m, target, n == 0 ? null : args);
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e); }
			return null;
		}

		// Logged as Unity does, with the stack trace cut where the engine's reflection calls begin.
		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string trace = e.StackTrace ?? "";
			int cut = trace.IndexOf("   at System.Reflection.", StringComparison.Ordinal);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + (cut >= 0 ? trace.Substring(0, cut) : trace).TrimEnd());
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, name = name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.frame = frame;
			while (true)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.done = true; return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				if (y is WaitForSeconds) c.until = now + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.wait;
			if (w is WaitForSeconds) return now + 1e-6 >= c.until;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Null and every other value resume on the next frame's coroutine pass; waits Unity
			// times specially, such as for the frame's end, get no timing of their own here.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (c.frame < frame && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, owner) && (name == null || c.name == name)) c.done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time)
		{
			invokes.Add(new Invocation { owner = owner, name = name, due = now + time });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (now + 1e-6 < i.due) continue;
				invokes.Remove(i);
				Call(i.owner, i.name);
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object o)
		{
			if ((object)o != null && !o.destroyed && !destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			anyDestroyed = true;
			GameObject g = o as GameObject;
			Component comp = o as Component;
			if (g != null)
			{
				foreach (Component c in g.components.ToArray()) Dying(c);
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.go);
				Transform p = g.transform.parentTransform;
				if ((object)p != null) p.children.Remove(g.transform);
				g.transform.parentTransform = null;
				foreach (Component c in g.components) c.destroyed = true;
			}
			else if (comp is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			else if (comp != null)
			{
				Dying(comp);
				comp.go.components.Remove(comp);
			}
			o.destroyed = true;
		}

		static void Dying(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed) return;
			if (b.live) { b.live = false; Call(b, "OnDisable"); }
			if (b.awoken) Call(b, "OnDestroy");
			b.destroyed = true;
		}

		// ---- scenes ----

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation { additive = additive };
			loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		static void Load(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Console.WriteLine("Loading scene " + name);
			if (!additive)
			{
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && g.inScene && !g.kept && (object)g.transform.parentTransform == null) DestroyNow(g);
				Application.loadedLevelName = name;
			}
			deferDepth++;
			List<Component> list = built = new List<Component>();
			try { build(); }
			catch (Exception e) { LogException(e); }
			finally { built = null; }
			// Public fields the scene's build left unset get placeholders before its scripts'
			// Awake, where Unity would read those references from the scene file.
			try { Placeholders.Fill(list); }
			finally { deferDepth--; }
			Flush();
			if (!additive)
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.live && !b.destroyed) Call(b, "OnLevelWasLoaded", sceneOrder.IndexOf(name));
		}
	}

	// Blank stand-ins for what a scene file would have assigned to a script's serialized fields.
	static class Placeholders
	{
		const int ArrayLength = 30;

		internal static void Fill(List<Component> comps)
		{
			Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
			List<GameObject> existing = new List<GameObject>();
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || !g.inScene || g.placeholder) continue;
				existing.Add(g);
				foreach (Component c in g.components)
				{
					List<Component> l;
					if (!byType.TryGetValue(c.GetType(), out l)) byType[c.GetType()] = l = new List<Component>();
					l.Add(c);
				}
			}
			// Components made as placeholders get their own fields filled in a second pass; those
			// made in that pass keep whatever their initializers set.
			for (int depth = 1; depth <= 2 && comps.Count > 0; depth++)
			{
				List<Component> made = new List<Component>();
				foreach (Component c in comps) FillFields(c, existing, byType, made);
				comps = made;
			}
		}

		static void FillFields(Component c, List<GameObject> existing, Dictionary<Type, List<Component>> byType, List<Component> made)
		{
			// Only public fields are filled; private [SerializeField] fields, which Unity also
			// serializes, stay as they are.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				try { FillField(c, f, existing, byType, made); }
				catch (Exception e) { Engine.LogException(e); }
			}
		}

		static void FillField(Component c, FieldInfo f, List<GameObject> existing, Dictionary<Type, List<Component>> byType, List<Component> made)
		{
			Type ft = f.FieldType;
			if (typeof(Object).IsAssignableFrom(ft))
			{
				if (f.GetValue(c) != null) return;
				object v = Existing(ft, f.Name, c, existing, byType) ?? Blank(ft, f.Name, c, made);
				if (v != null) f.SetValue(c, v);
				return;
			}
			Type et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
			if (et == null || !typeof(Object).IsAssignableFrom(et) || et.IsAbstract) return;
			IList cur = (IList)f.GetValue(c);
			if (cur != null && cur.Count > 0) return;
			// An empty or null array or list of engine objects gets 30 blank elements, where Unity
			// keeps only what the scene assigned.
			IList list = ft.IsArray ? Array.CreateInstance(et, ArrayLength) : cur ?? (IList)Activator.CreateInstance(ft);
			for (int i = 0; i < ArrayLength; i++)
			{
				object e = Blank(et, f.Name + i, c, made);
				if (ft.IsArray) list[i] = e; else list.Add(e);
			}
			f.SetValue(c, list);
		}

		// The only component of exactly that type, else one on an object named like the field; never the
		// owner's own object or its parents (a script that instantiates such a field would clone itself).
		static object Existing(Type ft, string name, Component owner, List<GameObject> existing, Dictionary<Type, List<Component>> byType)
		{
			if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) return null;
			List<Component> same;
			if (ft != typeof(GameObject) && ft != typeof(Transform) && byType.TryGetValue(ft, out same) && same.Count == 1 && !same[0].destroyed) return same[0];
			foreach (GameObject g in existing)
			{
				if (g.destroyed || !string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase)) continue;
				Transform t = owner.transform;
				while ((object)t != null && !ReferenceEquals(t.go, g)) t = t.parentTransform;
				if ((object)t != null) continue;
				if (ft == typeof(GameObject)) return g;
				if (g.Own(ft) != null) return g.Own(ft);
			}
			return null;
		}

		static object Blank(Type ft, string name, Component owner, List<Component> made)
		{
			if (ft.IsAbstract) return null;
			if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
			{
				GameObject g = new GameObject(name);
				g.placeholder = g.supplies = true;
				g.transform.parent = owner.transform;
				g.transform.localPosition = Vector3.zero;
				g.transform.localRotation = Quaternion.identity;
				g.transform.localScale = new Vector3(1f, 1f, 1f);
				if (ft == typeof(GameObject)) return g;
				Component comp = g.AddComponent(ft);
				made.Add(comp);
				return comp;
			}
			try
			{
				// Other assets, such as textures and clips, are made blank through a parameterless
				// constructor, private ones included; a type without one leaves the field null.
				Object o = (Object)Activator.CreateInstance(ft, true);
				o.name = name;
				return o;
			}
			catch (MissingMethodException) { return null; }
		}
	}
}
