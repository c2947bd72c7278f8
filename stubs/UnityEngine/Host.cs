// Stand-in for the Unity engine: the host side that holds the scene and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Output = Console.WriteLine;
		public static void Print(string line) => Output?.Invoke(line);

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string[] buildList = new string[0];
		static Action<string> builder;
		static string pendingScene, dataPath;
		static bool building;
		internal static string sceneName = "";
		internal static int sceneIndex = -1;
		const double Eps = 1e-6;
		internal static int version; // changes whenever the set of live, active parts may have changed

		public static int FrameCount { get; private set; }
		public static bool QuitRequested => Application.quitRequested;
		public static string PersistentDataPath
		{
			get => dataPath ??= Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
			set => dataPath = value;
		}

		public static void Reset()
		{
			version++;
			foreach (GameObject go in objects) Mark(go);
			objects.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			Physics2D.Reset();
			LayerMask.Reset();
			Time.now = 0; Time.timeScale = 1; FrameCount = 0;
			buildList = new string[0]; builder = null; pendingScene = null; building = false;
			sceneName = ""; sceneIndex = -1;
			Input.Reset(); PlayerPrefs.DeleteAll(); Screen.Reset(); GUI.Reset(); Application.Reset();
		}

		public static void SetBuildList(string[] names, Action<string> build) { buildList = names; builder = build; }
		internal static string SceneAt(int index) => index >= 0 && index < buildList.Length ? buildList[index] : null;
		static bool InList(string name)
		{
			if (Array.IndexOf(buildList, name) >= 0) return true;
			Print($"Scene '{name}' couldn't be loaded: it is not in the build list");
			return false;
		}
		internal static void RequestScene(string name) { if (InList(name)) pendingScene = name; }

		public static void LoadScene(string name)
		{
			if (!InList(name)) return;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.kept && !go.prefab) Kill(go);
			objects.RemoveAll(go => go.destroyed);
			sceneName = name; sceneIndex = Array.IndexOf(buildList, name);
			Print("[scene] " + name);
			building = true;
			try { builder(name); }
			finally { building = false; }
			MonoBehaviour[] woken = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in woken) { mb.pending = false; Wake(mb); }
		}

		public static void Frames(int n = 1)
		{
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		/// <summary>
		/// Each frame here runs FixedUpdate exactly once with one physics step, whatever the frame
		/// time, and never sends LateUpdate; Unity runs zero or more fixed steps per frame and
		/// calls LateUpdate after Update.
		/// </summary>
		static void Frame()
		{
			FrameCount++;
			Time.now += Time.deltaTime;
			RunStarts();
			Each("FixedUpdate");
			Physics2D.Step();
			RunStarts();
			Each("Update");
			RunCoroutines();
			RunInvokes();
			foreach (GameObject go in SceneObjects())
				foreach (Renderer r in go.GetComponents<Renderer>())
				{
					// Visibility here follows only the renderer's enabled flag, the object being
					// active and its age, with no camera or bounds test, unlike Unity, which tests
					// the renderer against the cameras.
					bool seen = r.enabled && go.activeInHierarchy && r.born < FrameCount; // seen after the object's first Update
					if (seen != r.seen) { r.seen = seen; Send(go, seen ? "OnBecameVisible" : "OnBecameInvisible"); }
				}
			// OnGUI is called once per frame here, while Unity calls it once for each GUI event,
			// at least layout and repaint.
			Each("OnGUI");
			RunDestroys();
			Input.EndFrame();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void SetKey(KeyCode key, bool down) => Input.SetKeyState(key, down);
		public static void Press(KeyCode key) { SetKey(key, true); Frames(1); SetKey(key, false); }
		public static void SetAxis(string name, float value) => Input.SetAxisValue(name, value);
		public static void SetMouse(Vector3 screenPosition) => Input.SetMousePosition(screenPosition);

		public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

		public static IEnumerable<GameObject> SceneObjects() => objects.Where(go => !go.destroyed && !go.isPrefab).ToArray();

		/// <summary>The animator's bool parameters that are set (true), as its state machine would read them.</summary>
		public static IEnumerable<string> BoolsSet(Animator animator) => animator.bools.Where(b => b.Value).Select(b => b.Key);

		internal static void Register(GameObject go) { objects.Add(go); version++; }

		// Life cycle.
		static bool Live(MonoBehaviour mb) => !mb.destroyed && !mb.pending && mb.gameObject.activeInHierarchy && !mb.gameObject.isPrefab;

		static void Wake(MonoBehaviour mb)
		{
			if (!Live(mb)) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabledValue && !mb.enableCalled && Live(mb)) { mb.enableCalled = true; Call(mb, "OnEnable"); }
		}

		internal static void Added(Component c)
		{
			version++;
			if (c is not MonoBehaviour mb) return;
			if (building) { mb.pending = true; pendingAwake.Add(mb); }
			else Wake(mb);
		}

		// Called by Instantiate once the copy is complete.
		internal static void Awaken(GameObject root, IEnumerable<Object> copies)
		{
			if (building)
			{
				foreach (MonoBehaviour mb in copies.OfType<MonoBehaviour>()) { mb.pending = true; pendingAwake.Add(mb); }
			}
			else Activate(root);
		}

		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Wake(mb);
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb);
					if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			version++;
			if (nowActive) Activate(go);
			else Deactivate(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			version++;
			if (b is not MonoBehaviour mb || !mb.awoken || !Live(mb)) return;
			if (mb.enabledValue && !mb.enableCalled) { mb.enableCalled = true; Call(mb, "OnEnable"); }
			else if (!mb.enabledValue && mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			SceneObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();

		static void RunStarts()
		{
			for (MonoBehaviour[] due; (due = Behaviours().Where(Startable).ToArray()).Length > 0;)
				foreach (MonoBehaviour mb in due)
					if (Startable(mb)) { mb.started = true; Call(mb, "Start"); }
		}
		static bool Startable(MonoBehaviour mb) => !mb.started && mb.awoken && mb.enabledValue && Live(mb);

		// Scripts that come alive during this pass get the message from the next frame on.
		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Behaviours().Where(Running).ToArray())
				if (Running(mb)) Call(mb, message);
		}
		static bool Running(MonoBehaviour mb) => mb.started && mb.enabledValue && Live(mb);

		// Messages, found by name (private ones too) and cached per type.
		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static void Report(Exception e) =>
			Print($"[error] {e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");

		// Sends a message to every script of the object, as SendMessage does.
		internal static void Send(GameObject go, string name, object arg = null)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, name, arg);
		}

		// Coroutines and Invoke.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			// On an inactive object the routine is returned unstarted and is never run, with no
			// message, while Unity logs an error instead of starting it.
			if (!owner.gameObject.activeInHierarchy) return co;
			Step(co);
			if (!co.Finished) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner) co.stopped = true;
		}

		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.stopped = true; return; }
				if (co.stopped) return;
				if (!more) { co.stack.Pop(); continue; }
				co.resumeFrame = FrameCount + 1;
				co.resumeTime = 0;
				switch (top.Current)
				{
					case IEnumerator inner: co.stack.Push(inner); continue;
					case Coroutine other: co.waitFor = other; return;
					case WaitForSeconds w: co.resumeTime = Time.now + w.seconds; return;
					// Any other yielded value resumes on the next frame's coroutine pass, after
					// Update; Unity resumes a WaitForEndOfFrame later in the same frame and a
					// WaitForFixedUpdate after the next physics step.
					default: return;
				}
			}
			foreach (Coroutine waiting in coroutines.ToArray())
				if (waiting.waitFor == co) { waiting.waitFor = null; Step(waiting); }
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.stopped = true;
				if (co.Finished || (co.waitFor != null && !co.waitFor.Finished) || FrameCount < co.resumeFrame || Time.now + Eps < co.resumeTime) continue;
				co.waitFor = null;
				Step(co);
			}
			coroutines.RemoveAll(co => co.Finished);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.now + time));
		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
				if (i.time <= Time.now + Eps && invokes.Remove(i) && !i.owner.destroyed) Call(i.owner, i.method);
		}

		// Destruction, at the end of the frame (or after the delay).
		internal static void Destroy(Object obj, float t)
		{
			// Destroying a Transform is skipped silently here, while Unity logs an error for it.
			if (obj && obj is not Transform) destroys.Add((obj, Time.now + t));
		}

		static void RunDestroys()
		{
			var due = destroys.Where(d => d.time <= Time.now + Eps).ToArray();
			if (due.Length == 0) return;
			destroys.RemoveAll(d => d.time <= Time.now + Eps);
			foreach (var d in due) Kill(d.obj);
			objects.RemoveAll(go => go.destroyed);
		}

		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			version++;
			if (obj is Component c)
			{
				Farewell(c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var go = (GameObject)obj;
			Goodbye(go);
			go.transform.parent?.children.Remove(go.transform);
			Mark(go);
		}

		static void Goodbye(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Farewell(c);
			foreach (Transform child in go.transform.children.ToArray()) Goodbye(child.gameObject);
		}

		static void Farewell(Component c)
		{
			if (c is not MonoBehaviour mb) return;
			if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
			if (mb.awoken) Call(mb, "OnDestroy");
		}

		static void Mark(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) Mark(child.gameObject);
		}
	}
}
