// Stand-in for the Unity engine (UnityEngine.dll): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform with their Unity meaning. PlayerLoop.cs calls the script messages.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj, float t = 0) { PlayerLoop.Destroy(obj, t); }
		public static void DestroyObject(Object obj, float t) { PlayerLoop.Destroy(obj, t); }
		/// <summary>
		/// Unlike Unity, which keeps only a root object and logs a warning when given a child, this
		/// stub marks the root of whatever hierarchy the object or component sits in, so the whole
		/// tree survives a scene load.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((target as GameObject) ?? ((Component)target).gameObject).transform.root.gameObject.keep = true; }

		/// <summary>Clones the object's GameObject with its children; references inside the clone point at the clone.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject source = (original as GameObject) ?? ((Component)original).gameObject;
			GameObject clone = CloneTree(source, null, map);
			foreach (Object copy in map.Values) if (copy is Component c && !(c is Transform)) Remap(c, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			PlayerLoop.Refresh(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { layer = source.layer, active = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				// MemberwiseClone copies every field, private and non-serialized ones too, and the
				// copy shares every reference it holds unless Remap swaps it. Unity's Instantiate
				// copies only serialized fields and leaves the others at their initial values.
				Component cc = (Component)c.MemberwiseClone();
				if (cc is MonoBehaviour b) b.awoken = b.started = b.onEnableSent = false;
				map[c] = copy.Attach(cc);
			}
			foreach (Transform child in source.transform.children.ToArray()) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (v is Array a)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out mapped)) copy.SetValue(mapped, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out mapped) ? mapped : e);
						f.SetValue(c, copy);
					}
				}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, active = true;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			PlayerLoop.objects.Add(this);
		}

		/// <summary>
		/// Only an exact name is matched. Unity's Find walks a path with slashes through the
		/// hierarchy, but here such a path finds nothing unless some object bears that whole string
		/// as its name.
		/// </summary>
		public static GameObject Find(string name) { return PlayerLoop.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name); }

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) PlayerLoop.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Exists(need.type.IsInstanceOfType)) AddComponent(need.type);
			Component c = Attach((Component)Activator.CreateInstance(type));
			PlayerLoop.Refresh(this, false);
			return c;
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T found) return found; return default(T); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children)
				if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		public Collider collider { get { return gameObject.collider; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		/// <summary>The engine's own per-frame work for this component (physics, particles, audio, animation).</summary>
		internal virtual void Step(float dt) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled != value) { isEnabled = value; PlayerLoop.Refresh(gameObject, false); } }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableSent;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = PlayerLoop.Message(GetType(), methodName, 1);
			return PlayerLoop.StartCoroutine(this, (IEnumerator)method.Invoke(this, new[] { value }), methodName);
		}

		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Quaternion local = Quaternion.identity;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get { return local; } set { local = value.Normalized(); } }
		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		/// <summary>
		/// Scales are multiplied axis by axis and rotation is ignored. Unity's lossyScale also
		/// accounts for a rotated parent with non-uniform scale, and position and TransformPoint
		/// below rest on this value.
		/// </summary>
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
			localScale = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? local : parentTransform.rotation * local; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value.Normalized(); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = local * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(rotation) * (point - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
		}
	}
}
