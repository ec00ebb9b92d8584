// Stand-in for the Unity engine; no part of the game. Objects, components, messages, coroutines and
// plain physics, with the frame loop that the start drives through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static GameObject Instantiate(GameObject original) => original.Copy(null);

		/// <summary>
		/// Stub: removes the object from its parent and from the scene within this call and sends
		/// no OnDestroy; Unity delays destruction until the end of the frame and sends OnDestroy.
		/// </summary>
		public static void Destroy(GameObject obj)
		{
			obj.transform.parent?.children.Remove(obj.transform);
			obj.Leave();
		}

		public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true, kept;
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active => activeInHierarchy;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		/// <summary>
		/// Stub: only sets the flag and sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (inScene)
			{
				Engine.Add(component);
			}
			return component;
		}

		/// <summary>
		/// Stub: components are copied with MemberwiseClone, so their reference fields still point
		/// where the original's did, whereas Unity remaps references inside the copied hierarchy;
		/// outside a scene build each copied component also gets Awake as soon as it is attached.
		/// </summary>
		internal GameObject Copy(Transform parent)
		{
			var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			copy.transform.localScale = transform.localScale;
			foreach (var component in components.Where(c => !(c is Transform)))
			{
				copy.Attach(component.Clone());
			}
			foreach (var child in transform.children)
			{
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}

		// Takes the object and its children out of the scene.
		internal void Leave()
		{
			inScene = false;
			transform.children.ForEach(c => c.gameObject.Leave());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public bool enabled = true;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		Transform _parent;
		Vector3 _euler;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 world = position;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = world;
			}
		}

		// The parent's position plus localPosition: no rotation or scale in the sum.
		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}

		public Vector3 localEulerAngles
		{
			get => _euler;
			set => _euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
		}

		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }

		// The product of the scales up the parents.
		internal Vector3 lossyScale
		{
			get
			{
				Vector3 up = _parent == null ? Vector3.one : _parent.lossyScale;
				return new Vector3(localScale.x * up.x, localScale.y * up.y, localScale.z * up.z);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

		static float Wrap(float angle) => angle - 360 * MathF.Floor(angle / 360);
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, null));
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>
	/// The Unity player's side: the start builds the scene, steps frames and passes taps and keys here.
	/// </summary>
	public static class Engine
	{
		class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			internal float wait;
			internal bool done;
		}

		internal static readonly List<Component> live = new List<Component>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static List<Component> building;
		static Action scene;
		/// <summary>The clips played since the start last cleared the list.</summary>
		public static readonly List<string> sounds = new List<string>();
		public static bool quit;

		/// <summary>Makes an asset loadable by Resources.Load; a GameObject leaves the scene for it.</summary>
		public static void Register(string path, Object asset)
		{
			Resources.assets[path] = asset;
			(asset as GameObject)?.Leave();
		}

		/// <summary>
		/// Destroys every object but the DontDestroyOnLoad ones, then builds the scene; Awake runs once
		/// it is built, in the order the components were added. SceneManager.LoadScene builds it again.
		/// </summary>
		public static void BuildScene(Action build)
		{
			live.Select(c => c.gameObject).Distinct().Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(Object.Destroy);
			scene = build;
			building = new List<Component>();
			build();
			List<Component> added = building;
			building = null;
			added.ForEach(c => Send(c, "Awake"));
		}

		public static void Step()
		{
			for (int i = 0; i < live.Count; i++)
			{
				if (live[i] is MonoBehaviour behaviour && !behaviour.started && Runs(behaviour))
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			Simulate();
			SendAll("Update");
			int count = routines.Count;
			for (int i = 0; i < count; i++)
			{
				Routine routine = routines[i];
				// Stub: a routine ends only when its owner leaves the scene; Unity also stops
				// coroutines when the object is deactivated.
				routine.done |= !routine.owner.gameObject.inScene;
				if (!routine.done && (routine.wait -= Time.deltaTime) <= 0)
				{
					Next(routine);
				}
			}
			routines.RemoveAll(r => r.done);
			SendAll("LateUpdate");
			Input.keys.Clear();
			Input.tapped = false;
			live.RemoveAll(c => !c.gameObject.inScene);
		}

		/// <summary>A tap: the mouse button for the next frame, and the event system's OnPointerDown.</summary>
		public static void Tap()
		{
			Input.tapped = true;
			// Stub: every active handler whose Image is a raycast target gets the event, with no
			// position test; Unity sends it only to the topmost target under the pointer.
			foreach (var handler in Active<EventSystems.IPointerDownHandler>())
			{
				if (((Component)handler).GetComponent<UI.Image>()?.raycastTarget == true)
				{
					handler.OnPointerDown(new EventSystems.PointerEventData());
				}
			}
		}

		public static void Key(KeyCode key) => Input.keys.Add(key);

		/// <summary>The components of that type on active objects in the scene.</summary>
		public static List<T> Active<T>() => live.Where(Runs).OfType<T>().ToList();

		internal static void Add(Component component)
		{
			live.Add(component);
			if (building != null)
			{
				building.Add(component);
			}
			else
			{
				Send(component, "Awake");
			}
		}

		internal static void LoadScene() => BuildScene(scene);

		internal static bool Runs(Component c) => c.enabled && c.gameObject.inScene && c.gameObject.activeInHierarchy;

		internal static MethodInfo Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				method = methods[(type, name)] = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return method;
		}

		internal static void Run(MonoBehaviour owner, IEnumerator steps)
		{
			var routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			Next(routine);
		}

		static void Next(Routine routine)
		{
			routine.done = !routine.steps.MoveNext();
			routine.wait = routine.steps.Current is WaitForSeconds w ? w.seconds : 0;
		}

		static void Send(Component c, string message, params object[] args)
		{
			if (c is MonoBehaviour && c.gameObject.inScene)
			{
				Find(c.GetType(), message)?.Invoke(c, args);
			}
		}

		static void SendAll(string message)
		{
			for (int i = 0; i < live.Count; i++)
			{
				if (live[i] is MonoBehaviour behaviour && behaviour.started && Runs(behaviour))
				{
					Send(behaviour, message);
				}
			}
		}

		// Gravity pulls each rigidbody while its collider touches no solid collider; then a trigger
		// message goes to both objects of each pair that begins to overlap.
		static void Simulate()
		{
			List<Collider> colliders = Active<Collider>();
			foreach (Rigidbody body in Active<Rigidbody>())
			{
				Collider own = body.GetComponent<Collider>();
				bool resting = own != null && own.enabled && colliders.Any(c => !c.isTrigger && c != own && c.Touches(own));
				if (!resting)
				{
					body.velocity += Vector3.up * (-9.81f * Time.deltaTime);
				}
				else if (body.velocity.y < 0)
				{
					body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
				}
				body.transform.position += body.velocity * Time.deltaTime;
			}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Stub: trigger pairs need no Rigidbody here, unlike Unity, and no
					// OnTriggerStay or OnTriggerExit is ever sent.
					if ((a.isTrigger || b.isTrigger) && a.Touches(b) && now.Add((a, b)) && !touching.Contains((a, b)))
					{
						a.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter", b));
						b.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter", a));
					}
				}
			}
			touching = now;
		}
	}
}
