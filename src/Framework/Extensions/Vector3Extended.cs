/*
 * Projects a vector onto a transform's forward, up and right axes and scales each part by the
 * mask's x, y and z; mask (1,0,1) drops the up part.
 */
using UnityEngine;

namespace Framework.Extensions
{
	public static class Vector3Extended
	{
		public static Vector3 ProjectRelative(this Vector3 vector, Transform transform, Vector3 axisMask)
		{
			return (transform.forward * Vector3.Dot(vector, transform.forward) * axisMask.x +
				transform.up * Vector3.Dot(vector, transform.up) * axisMask.y +
				transform.right * Vector3.Dot(vector, transform.right) * axisMask.z);
		}
	}
}
