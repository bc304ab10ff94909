// Stand-in for the Unity engine: the host's part. A scene is built in code, Engine.Step runs its
// frames (Start, movement, contacts, Update, coroutines, LateUpdate, destroys) and Engine.Reset
// empties it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int frame;
		}

		static List<GameObject> scene = new List<GameObject>();
		static HashSet<string> contacts = new HashSet<string>();
		internal static List<Object> pendingDestroys = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frameCount;

		/// <summary>Destroys the scene's objects and resets time, input, resources and drawn lines.</summary>
		public static void Reset()
		{
			foreach (GameObject gameObject in scene.ToList())
				DestroyNow(gameObject);
			contacts.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Input.Reset();
			Resources.assets.Clear();
			Debug.lines.Clear();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		/// <summary>
		/// A frame sends no FixedUpdate and no contact stay or exit message, all of which Unity
		/// sends. Bodies also move once per frame by deltaTime rather than in fixed physics steps.
		/// </summary>
		static void Frame()
		{
			frameCount++;
			Debug.lines.Clear();
			List<Behaviour> pending;
			while ((pending = Behaviours().Where(b => b.awoken && !b.started && b.enabled).ToList()).Count > 0)
			{
				foreach (Behaviour behaviour in pending)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			foreach (Rigidbody rigidbody in ActiveObjects().SelectMany(o => o.GetComponents<Rigidbody>()))
				rigidbody.transform.position += rigidbody.velocity * Time.deltaTime;
			Contacts();
			foreach (Behaviour behaviour in Behaviours().Where(b => b.started && b.enabled))
				Send(behaviour, "Update");
			// Each routine advances once per frame whatever it yields, so a yielded wait
			// instruction does not delay it as it would in Unity.
			foreach (Coroutine coroutine in coroutines.Where(c => c.frame < frameCount).ToList())
			{
				if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy || !Run(() => coroutine.routine.MoveNext()))
					coroutines.Remove(coroutine);
			}
			foreach (Behaviour behaviour in Behaviours().Where(b => b.started && b.enabled))
				Send(behaviour, "LateUpdate");
			foreach (Object obj in pendingDestroys.ToList())
				DestroyNow(obj);
			pendingDestroys.Clear();
			Input.EndFrame();
		}

		/// <summary>When two boxes, one with a Rigidbody, begin to overlap, both objects are told.</summary>
		static void Contacts()
		{
			List<Collider> colliders = ActiveColliders().ToList();
			HashSet<string> touching = new HashSet<string>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || !Overlap(a, b))
						continue;
					string key = a.GetInstanceID() + ":" + b.GetInstanceID();
					touching.Add(key);
					if (contacts.Contains(key))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						SendAll(a.gameObject, "OnTriggerEnter", b);
						SendAll(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						SendAll(a.gameObject, "OnCollisionEnter", new Collision(b));
						SendAll(b.gameObject, "OnCollisionEnter", new Collision(a));
					}
				}
			}
			contacts = touching;
		}

		static Vector3 HalfSize(Collider collider)
		{
			Vector3 scale = collider.transform.localScale;
			return new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)) * 0.5f;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 distance = a.transform.position - b.transform.position;
			Vector3 reach = HalfSize(a) + HalfSize(b);
			// Boxes stay aligned to the world axes whatever the rotation, unlike Unity's box
			// colliders, which turn with their transform.
			return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
		}

		/// <summary>Slab test; a box that holds the origin is not hit.</summary>
		internal static bool RayHitsBox(Vector3 origin, Vector3 direction, Collider collider, out float distance)
		{
			Vector3 min = collider.transform.position - HalfSize(collider);
			Vector3 max = collider.transform.position + HalfSize(collider);
			float near = float.MinValue, far = float.MaxValue;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(d[axis]) < 1e-8f)
				{
					if (o[axis] < lo[axis] || o[axis] > hi[axis]) { distance = 0f; return false; }
					continue;
				}
				float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0f;
		}

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			return scene.Where(o => o.activeInHierarchy).ToList();
		}

		internal static IEnumerable<Collider> ActiveColliders()
		{
			return ActiveObjects().SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled);
		}

		static List<Behaviour> Behaviours()
		{
			return ActiveObjects().SelectMany(o => o.GetComponents<Behaviour>()).ToList();
		}

		internal static void Join(GameObject gameObject)
		{
			gameObject.inScene = true;
			scene.Add(gameObject);
		}

		/// <summary>Takes an object and its children out of the scene, as a registered prefab.</summary>
		internal static void Leave(GameObject gameObject)
		{
			gameObject.inScene = false;
			scene.Remove(gameObject);
			for (int i = 0; i < gameObject.transform.childCount; i++)
				Leave(gameObject.transform.GetChild(i).gameObject);
		}

		/// <summary>Wakes every component that waits on an object now active, children included.</summary>
		internal static void Activate(GameObject gameObject)
		{
			if (!gameObject.activeInHierarchy || !gameObject.inScene)
				return;
			foreach (Component component in gameObject.components.ToList())
				Wake(component);
			for (int i = 0; i < gameObject.transform.childCount; i++)
				Activate(gameObject.transform.GetChild(i).gameObject);
		}

		internal static void Wake(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && !behaviour.awoken && component.gameObject.inScene)
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
		}

		/// <summary>
		/// Copies an object and its children: each component built anew with its public fields
		/// copied, references inside the copied hierarchy pointed at the copies. Nothing wakes yet.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(original, copies);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly))
				{
					object value = field.GetValue(pair.Key);
					Object reference = value as Object;
					// Only public writable fields are copied, and other references are shared.
					// Unity's Instantiate also copies private SerializeField fields and gives the
					// copy its own serialized lists and arrays.
					field.SetValue(pair.Value, !ReferenceEquals(reference, null) && copies.ContainsKey(reference) ? copies[reference] : value);
				}
			}
			return clone;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> copies)
		{
			GameObject clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
			clone.activeSelf_ = false;
			clone.transform.localScale = original.transform.localScale;
			copies[original] = clone;
			copies[original.transform] = clone.transform;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
				copies[component] = clone.AddComponent(component.GetType());
			for (int i = 0; i < original.transform.childCount; i++)
			{
				Transform child = original.transform.GetChild(i);
				GameObject childClone = CloneTree(child.gameObject, copies);
				childClone.transform.position = Quaternion.Inverse(original.transform.rotation) * (child.position - original.transform.position);
				childClone.transform.rotation = Quaternion.Inverse(original.transform.rotation) * child.rotation;
				childClone.transform.parent = clone.transform;
			}
			clone.activeSelf_ = original.activeSelf;
			return clone;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			// Only a GameObject can be destroyed here; Unity's Destroy also removes a single
			// component.
			GameObject gameObject = (GameObject)obj;
			for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
				DestroyNow(gameObject.transform.GetChild(i).gameObject);
			foreach (Behaviour behaviour in gameObject.GetComponents<Behaviour>().Where(b => b.awoken))
				Send(behaviour, "OnDestroy");
			gameObject.transform.parent = null;
			scene.Remove(gameObject);
			gameObject.inScene = false;
			gameObject.destroyed = true;
			foreach (Component component in gameObject.components)
				component.destroyed = true;
		}

		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		/// <summary>A message method of any access level, on the type or a base type.</summary>
		internal static MethodInfo FindMessage(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!messages.ContainsKey(key))
			{
				MethodInfo found = null;
				for (Type current = type; current != null && found == null; current = current.BaseType)
					found = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
				messages[key] = found;
			}
			return messages[key];
		}

		static void SendAll(GameObject gameObject, string message, object argument)
		{
			foreach (Behaviour behaviour in gameObject.GetComponents<Behaviour>())
				Send(behaviour, message, argument);
		}

		/// <summary>An exception thrown by a message is logged as an error and the frame goes on.</summary>
		internal static void Send(Behaviour behaviour, string message, params object[] arguments)
		{
			MethodInfo method = FindMessage(behaviour.GetType(), message);
			// The method must take exactly the sent arguments. An OnCollisionEnter or
			// OnTriggerEnter declared without its parameter is therefore never called here, though
			// Unity calls it.
			if (method != null && method.GetParameters().Length == arguments.Length && !behaviour.destroyed)
				Run(() => method.Invoke(behaviour, arguments));
		}

		static bool Run(Func<object> call)
		{
			try
			{
				return call() as bool? ?? true;
			}
			catch (Exception exception)
			{
				Exception inner = exception is TargetInvocationException ? exception.InnerException : exception;
				Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
				return false;
			}
		}
	}
}
