// Stand-in for the Unity engine: the built-in components the project uses. Nothing is rendered and
// no sound is played; physics is the plain stepping that Engine does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public class Transform : Component
	{
		Vector3 localPosition = Vector3.zero;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Parent scale plays no part in position here, while Unity's world position scales the
			// local offset by the parent's scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
	}

	/// <summary>
	/// Only two of Unity's four force modes exist here; Acceleration and VelocityChange are absent.
	/// </summary>
	public enum ForceMode
	{
		Force,
		Impulse
	}

	/// <summary>Moved by velocity each frame; no gravity and no collision response.</summary>
	[Serializable]
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Velocity changes at once here, while Unity applies an added force during its next
			// physics step.
			velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}
	}

	/// <summary>A box of the object's scale around its position.</summary>
	[Serializable]
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class Collision
	{
		public Collider collider;

		public Collision(Collider collider) { this.collider = collider; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hit, maxDistance, ~0);
		}

		/// <summary>The nearest enabled collider box in front of the origin, on a layer in the mask.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = Vector3.Normalize(direction);
			float nearest = float.MaxValue;
			foreach (Collider collider in Engine.ActiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float distance;
				if (Engine.RayHitsBox(origin, dir, collider, out distance) && distance <= maxDistance && distance < nearest)
				{
					nearest = distance;
					hit = new RaycastHit { collider = collider, transform = collider.transform };
				}
			}
			return hit.collider != null;
		}
	}

	[Serializable]
	public class CharacterController : Collider
	{
		public void Move(Vector3 motion)
		{
			// Moves by the full motion with no collision, slope or step handling, unlike Unity's
			// CharacterController.
			transform.position += motion;
		}
	}

	[Serializable]
	public class NavMeshAgent : Behaviour
	{
		public Vector3 velocity;
	}

	[Serializable]
	public class Material : Object
	{
		public Color color = Color.white;
	}

	[Serializable]
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	[Serializable]
	public class MeshRenderer : Renderer
	{
	}

	[Serializable]
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	[Serializable]
	public class Animator : Behaviour
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float value; floats.TryGetValue(name, out value); return value; }
	}

	/// <summary>Orthographic: one world unit per screen pixel, looking along its forward.</summary>
	[Serializable]
	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns the first enabled camera whatever its tag, while Unity's main needs the
		/// MainCamera tag.
		/// </summary>
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = transform.position + transform.right * (position.x - Screen.width / 2f) + transform.up * (position.y - Screen.height / 2f);
			return new Ray(origin, transform.forward);
		}
	}

	[Serializable]
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Plays nothing: writes a line naming the clip and where it would sound.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Console.WriteLine("Sound: " + (clip == null ? "none" : clip.name) + " at " + position + ", volume " + volume);
		}
	}

	[Serializable]
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}
}

namespace UnityEngine.UI
{
	[Serializable]
	public class Image : Behaviour
	{
		public Color color = Color.white;
	}
}
