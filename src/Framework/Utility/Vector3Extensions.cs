/*
 * Internal Vector3 helpers: Floor rounds each component down, e.g. (1.7, -0.2, 3) to (1, -1, 3),
 * and ToVector2 drops z.
 */
using UnityEngine;

namespace Framework.Utility
{
	internal static class Vector3Extensions
	{
		public static Vector3 Floor(this Vector3 vector)
		{
			// Vector3 is a struct, so these assignments change only the local copy that is
			// returned.
			vector.x = Mathf.Floor(vector.x);
			vector.y = Mathf.Floor(vector.y);
			vector.z = Mathf.Floor(vector.z);
			return vector;
		}

		public static Vector2 ToVector2(this Vector3 vector)
		{
			return new Vector2(vector.x, vector.y);
		}
	}
}
