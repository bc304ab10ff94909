using UnityEngine;
using Framework.Entities;

namespace Project.ActorComponents {
	/// <summary>
	/// Moves its object by pushing the object's Rigidbody.
	/// </summary>
	public class PhysicsMover : CoreBehaviour {

		/// <summary>
		/// Pushes toward the target with force while the speed toward it is under speed.
		/// </summary>
		protected void MoveToward (Vector3 target, float speed, float force) {
			Rigidbody body = GetComponent<Rigidbody>();
			Vector3 direction = (target - transform.position).normalized;

			if(Vector3.Dot(body.velocity, direction) < speed) {
				body.AddForce(direction * force);
			}
		}

		/// <summary>
		/// One impulse of force toward the target.
		/// </summary>
		protected void LeapToward (Vector3 target, float force) {
			GetComponent<Rigidbody>().AddForce((target - transform.position).normalized * force, ForceMode.Impulse);
		}

		/// <summary>
		/// Brakes the velocity toward zero; a force of 50 stops it within one 0.02s step.
		/// </summary>
		protected void Stop (float force) {
			Rigidbody body = GetComponent<Rigidbody>();
			body.velocity = Vector3.Lerp(body.velocity, Vector3.zero, force * Time.fixedDeltaTime);
		}
	}
}
