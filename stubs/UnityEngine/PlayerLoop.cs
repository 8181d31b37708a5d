// Stand-in for the host's part of the Unity engine: the player loop. Scenes are registered by name
// and built by a callback; each frame runs with a fixed deltaTime and calls the script messages in
// Unity's order (Awake and OnEnable on creation, Start before the first Update, physics, mouse
// messages, Update, coroutines, OnGUI, destruction, then a requested scene load). Pointer input is
// in screen pixels, as a touch: the topmost collider under it is pressed, dragged and released.
using System.Collections;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public static float frameTime = 1f / 60f;
		public static bool quitRequested;
		public static string loadedScene;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<string> guiTexts = new List<string>();
		internal static HashSet<string> keys = new HashSet<string>(), keysLastFrame = new HashSet<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static bool building, pointerHeld, pointerDown, pointerUp;
		static GameObject pressed, hovered;
		static string sceneToLoad;
		static AsyncOperation loading;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Destroys all that is not kept with DontDestroyOnLoad, builds the scene, then wakes it.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			loadedScene = name;
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) Refresh(go, false);
		}

		/// <summary>An object built by the scene that is an asset (a prefab): it takes no part in the scene.</summary>
		public static GameObject Prefab(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		/// <summary>Destroys everything, kept objects too, and forgets all input and pending work.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			keys.Clear();
			keysLastFrame.Clear();
			pressed = hovered = null;
			pointerHeld = pointerDown = pointerUp = quitRequested = false;
			sceneToLoad = null;
		}

		public static void PointerDown(float x, float y) { Input.mousePosition = new Vector3(x, y); pointerHeld = pointerDown = true; }
		public static void PointerMove(float x, float y) { Input.mousePosition = new Vector3(x, y); }
		public static void PointerUp(float x, float y) { Input.mousePosition = new Vector3(x, y); pointerHeld = false; pointerUp = true; }
		/// <summary>The key is held during the next frame.</summary>
		public static void PressKey(string key) { keys.Add(key); }

		public static void Run(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += frameTime) Frame(); }

		public static void Frame()
		{
			if (WWW.inFlight > 0) Thread.Sleep((int)(frameTime * 1000));
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += frameTime;
			foreach (MonoBehaviour b in Scripts()) if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
			// Physics, particles, audio and animation step once per frame by that frame's
			// deltaTime. Unlike Unity, there is no fixed timestep and FixedUpdate is never sent.
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) if (!c.destroyed) c.Step(Time.deltaTime);
			Pointer();
			// LateUpdate is never sent here, unlike Unity, which calls it after every Update.
			foreach (MonoBehaviour b in Scripts()) if (b.started && Live(b)) Send(b, "Update");
			// A yielded WaitForSeconds waits on scaled game time, and an AsyncOperation, WWW or
			// Coroutine waits until it is done. Any other value resumes on the next frame, so a
			// value that Unity handles at the end of the same frame or at a fixed step is treated
			// like null here.
			foreach (Coroutine r in coroutines.ToArray()) if (!r.done && (r.waitFor is WaitForSeconds ? Time.time >= r.until - 1e-4f
				: r.waitFor is AsyncOperation op ? op.isDone : r.waitFor is WWW www ? www.isDone : !(r.waitFor is Coroutine c) || c.done)) Resume(r);
			guiTexts.Clear();
			// OnGUI is sent once per frame here. Unity calls it once per GUI event, several times
			// a frame, so a script that counts its calls behaves differently.
			foreach (MonoBehaviour b in Scripts()) if (b.started && Live(b)) Send(b, "OnGUI");
			keysLastFrame = keys;
			keys = new HashSet<string>();
			DestroyDue();
			if (sceneToLoad != null)
			{
				string name = sceneToLoad;
				sceneToLoad = null;
				LoadScene(name);
				DestroyDue();
				// The whole scene is built and woken within this frame before the operation from
				// RequestLoad reports done. Unity spreads an asynchronous load over several
				// frames.
				loading.isDone = true;
			}
		}

		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> due in doomed.ToArray()) if (due.Value <= Time.time + 1e-4f) { doomed.Remove(due); DestroyNow(due.Key); }
		}

		/// <summary>The frame as text: active renderers, texts, GUI overlay and the sound that plays.</summary>
		public static string Dump()
		{
			StringBuilder s = new StringBuilder("scene " + loadedScene + ", t=" + Time.time.ToString("F2") + "s\n");
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
					{
						if (c is Renderer r && r.enabled)
							s.Append("  " + go.name + " at " + go.transform.position + (go.transform.eulerAngles == Vector3.zero ? "" : " rotation " + go.transform.eulerAngles) + " scale " + go.transform.lossyScale + " order " + r.sortingOrder + (r.ownMaterial == null ? "" : " queue " + r.ownMaterial.renderQueue)
								+ (r is SpriteRenderer sr && sr.sprite != null ? " sprite " + (sr.sprite.name != "" ? sr.sprite.name : sr.sprite.texture.width + "x" + sr.sprite.texture.height) : "")
								+ (go.GetComponent<ParticleSystem>() is ParticleSystem ps ? " particles " + ps.particleCount + (ps.enableEmission && ps.emissionRate > 0 ? " emitting" : "") + " time " + ps.time.ToString("F2") : "") + "\n");
						if (c is UI.Text t) s.Append("  " + go.name + " text \"" + t.text + "\"\n");
						if (c is AudioSource a && a.isPlaying) s.Append("  sound " + go.name + ": " + (a.clip == null ? "one shot" : a.clip.name) + (a.loop ? " (loop)" : "") + (a.mute ? " (muted)" : "") + "\n");
						if (c is Camera cam) s.Append("  camera at " + go.transform.position + " size " + cam.orthographicSize.ToString("F2") + " on " + Screen.width + "x" + Screen.height + "\n");
						if (c is Animator an && an.state != "") s.Append("  " + go.name + " animator state " + an.state + "\n");
					}
			foreach (string g in guiTexts) s.Append("  gui " + g + "\n");
			return s.ToString();
		}

		internal static AsyncOperation RequestLoad(string name)
		{
			sceneToLoad = name;
			return loading = new AsyncOperation();
		}

		/// <summary>Awake, OnEnable and OnDisable for the scripts of an object whose activity or enabling changed.</summary>
		internal static void Refresh(GameObject go, bool children = true)
		{
			if (building) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				if (!b.awoken && go.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
				bool on = b.awoken && b.enabled && go.activeInHierarchy;
				if (on && !b.onEnableSent) { b.onEnableSent = true; Send(b, "OnEnable"); }
				else if (!on && b.onEnableSent) { b.onEnableSent = false; Send(b, "OnDisable"); }
			}
			if (!go.activeInHierarchy) coroutines.RemoveAll(r => r.owner.gameObject == go);
			if (children) foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) Refresh(child.gameObject);
		}

		/// <summary>The enabled colliders of active objects; raycasts leave out the Ignore Raycast layer.</summary>
		internal static IEnumerable<T> Colliders<T>(bool raycast = true) where T : Behaviour
		{
			return objects.Where(go => go.activeInHierarchy && !(raycast && go.layer == 2)).SelectMany(go => go.GetComponents<T>()).Where(c => c.enabled && !c.destroyed).ToArray();
		}

		/// <summary>The nearest object (smallest z) with a collider under the screen point.</summary>
		static GameObject Topmost(Vector3 screen)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Vector3 p = cam.ScreenToWorldPoint(screen);
			IEnumerable<Component> hit = Colliders<Collider2D>().Where(c => c.OverlapPoint(p)).Cast<Component>()
				.Concat(Colliders<Collider>().Where(c => c.bounds.Contains(new Vector3(p.x, p.y, c.bounds.center.z))));
			return hit.OrderBy(c => c.transform.position.z).Select(c => c.gameObject).FirstOrDefault();
		}

		static void Pointer()
		{
			GameObject under = pointerHeld || pointerUp ? Topmost(Input.mousePosition) : null;
			// Only OnMouseDown, OnMouseDrag, OnMouseUp, OnMouseEnter, OnMouseExit and OnMouseOver
			// are sent. Unity also sends OnMouseUpAsButton on a release over the pressed object,
			// which this stub never does.
			if (pointerDown) { pressed = under; SendToObject(pressed, "OnMouseDown"); }
			else if (pointerHeld) SendToObject(pressed, "OnMouseDrag");
			if (pointerUp)
			{
				SendToObject(pressed, "OnMouseUp");
				pressed = under = null;
			}
			if (hovered != under)
			{
				SendToObject(hovered, "OnMouseExit");
				hovered = under;
				SendToObject(hovered, "OnMouseEnter");
			}
			SendToObject(hovered, "OnMouseOver");
			pointerDown = pointerUp = false;
		}

		internal static void SendToObject(GameObject go, string message, params object[] args)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b && Live(b)) Send(b, message, args);
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Scripts() { return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList(); }

		internal static MethodInfo Message(Type type, string name, int args)
		{
			if (messages.TryGetValue((type, name, args), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return messages[(type, name, args)] = found;
		}

		/// <summary>Calls a script message; like Unity, an exception is logged and the frame goes on.</summary>
		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = Message(b.GetType(), message, args.Length);
			if (m == null) return;
			try
			{
				if (m.Invoke(b, args) is IEnumerator routine) StartCoroutine(b, routine, message);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine r = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(r);
			Resume(r);
			return r;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine r in coroutines.Where(r => r.owner == owner && r.name == name).ToArray()) { r.done = true; coroutines.Remove(r); }
		}

		static void Resume(Coroutine r)
		{
			try
			{
				if (r.routine.MoveNext())
				{
					r.waitFor = r.routine.Current;
					if (r.waitFor is WaitForSeconds w) r.until = Time.time + w.seconds;
					return;
				}
			}
			catch (Exception e) { Debug.LogError(e); }
			r.done = true;
			coroutines.Remove(r);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null && !(obj is Component)) { obj.destroyed = true; return; }
			if (go != null) foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go != null ? go.components.ToArray() : new[] { (Component)obj })
			{
				if (c is MonoBehaviour b)
				{
					if (b.onEnableSent) { b.onEnableSent = false; Send(b, "OnDisable"); }
					if (b.awoken) Send(b, "OnDestroy");
					coroutines.RemoveAll(r => r.owner == b);
				}
				c.destroyed = true;
				if (go == null) c.gameObject.components.Remove(c);
			}
			if (go == null) return;
			go.destroyed = true;
			objects.Remove(go);
			if (go == pressed) pressed = null;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}
	}
}
