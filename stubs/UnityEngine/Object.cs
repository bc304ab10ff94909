// Stand-in for the Unity engine: objects, game objects, components and behaviours, with the scene
// bookkeeping that Engine uses to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[Serializable]
	public class Object
	{
		static int nextInstanceId;

		int instanceId = ++nextInstanceId;
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Equals compares references only, so a destroyed object does not Equal null here, while
		/// Unity's Object.Equals applies the same destroyed-is-null rule as ==.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only GameObjects can be cloned: a Component passed here fails this cast, while
			// Unity's Instantiate copies the component's game object and returns the copied
			// component.
			GameObject clone = Engine.Clone((GameObject)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Activate(clone);
			return clone;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			Transform source = ((GameObject)(Object)original).transform;
			return (T)Instantiate(original, source.position, source.rotation);
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
				Engine.pendingDestroys.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>Components of type T on active scene objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only component lists are searched, so FindObjectsOfType<GameObject>() is empty here,
			// unlike Unity.
			return Engine.ActiveObjects().SelectMany(o => o.GetComponents<T>()).ToArray();
		}
	}

	[Serializable]
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;

		internal List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool inScene;
		Transform ownTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = AddComponent<Transform>();
			Engine.Join(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>Activating wakes the components that were waiting for it.</summary>
		public void SetActive(bool value)
		{
			activeSelf_ = value;
			if (value)
				Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Constructs the component, gives its null public strings, arrays and lists empty values,
		/// and wakes it at once on an active object.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.ownerObject = this;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.GetValue(component) != null || field.IsInitOnly) continue;
				if (field.FieldType == typeof(string))
					field.SetValue(component, "");
				else if (field.FieldType.IsArray)
					field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
				else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					field.SetValue(component, Activator.CreateInstance(field.FieldType));
			}
			components.Add(component);
			if (ownTransform != null && activeInHierarchy)
				Engine.Wake(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => c is T).Cast<T>().ToArray();
		}

		public Component GetComponent(Type type)
		{
			return GetComponents(type).FirstOrDefault();
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public static GameObject Find(string name)
		{
			// Names are matched whole, so a path such as "Parent/Child" is not walked as Unity's
			// GameObject.Find does.
			return Engine.ActiveObjects().FirstOrDefault(o => o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.ActiveObjects().Where(o => o.tag == tag).ToArray();
		}
	}

	[Serializable]
	public class Component : Object
	{
		internal GameObject ownerObject;

		public GameObject gameObject { get { return ownerObject; } }
		public Transform transform { get { return ownerObject.transform; } }

		public override string name
		{
			get { return ownerObject.name; }
			set { ownerObject.name = value; }
		}

		public T GetComponent<T>() { return ownerObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return ownerObject.GetComponents<T>(); }
		public Component GetComponent(Type type) { return ownerObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return ownerObject.GetComponents(type); }
	}

	[Serializable]
	public class Behaviour : Component
	{
		public bool enabled = true;

		internal bool awoken;
		internal bool started;
	}

	[Serializable]
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield now, then a step each frame after Update.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.coroutines.Add(new Engine.Coroutine { owner = this, routine = routine, frame = Engine.frameCount });
		}

		public void StartCoroutine(string methodName)
		{
			MethodInfo method = Engine.FindMessage(GetType(), methodName);
			StartCoroutine((IEnumerator)method.Invoke(this, null));
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menuName) { }
	}
}
