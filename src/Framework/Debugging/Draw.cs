/*
 * Static debug-drawing helpers that break lines, cubes, cuboids, arrows, triangle meshes, axis
 * crosses and check boxes into Debug.DrawLine segments. Every drawing method first checks the
 * shared static active flag, which On and Off toggle. DrawLine with no duration lasts a single
 * frame, so callers redraw each frame, as PositionTimer does from its update. Cube and Cuboid
 * build eight corners from rotated offsets and join them with the same twelve edges.
 */
using UnityEngine;
using System;


namespace Framework.Debugging
{
	[Serializable]
	public class Draw
	{
		/// <summary>
		/// Being static, this switch silences drawing for every caller at once.
		/// </summary>
		public static bool active = true;
		public static bool textsActive = true;
		
		public static void On()
		{
			active = true;
		}
		
		public static void Off()
		{
			active = false;
		}
		
		public static void TextOn()
		{
			textsActive = true;
		}
		
		public static void TextOff()
		{
			textsActive = false;
		}

		public static void Line(Vector3 origin, Vector3 target, Color color)
		{
			if(active)
				Debug.DrawLine(origin, target, color);
		}
		
		/// <summary>
		/// Axis-aligned form of the rotated overload.
		/// </summary>
		public static void Cube(Vector3 position, float size, Color color)
		{
			Cube(position, Quaternion.identity, size, color);
		}
		
		/// <summary>
		/// position is the minimum corner, not the centre: the cube spans position to position +
		/// rotation*(size,size,size) and turns about that corner. Corners 0–3 form the bottom face,
		/// 4–7 the top, and the twelve lines are its edges.
		/// </summary>
		public static void Cube(Vector3 position, Quaternion rotation, float size, Color color)
		{
			if(active)
			{
				Vector3[] vertices = new Vector3[8];
				vertices[0] = position + (rotation * new Vector3(0.0f, 0.0f, 0.0f));
				vertices[1] = position + (rotation * new Vector3(size, 0.0f, 0.0f));
				vertices[2] = position + (rotation * new Vector3(0.0f, 0.0f, size));
				vertices[3] = position + (rotation * new Vector3(size, 0.0f, size));
				vertices[4] = position + (rotation * new Vector3(0.0f, size, 0.0f));
				vertices[5] = position + (rotation * new Vector3(size, size, 0.0f));
				vertices[6] = position + (rotation * new Vector3(0.0f, size, size));
				vertices[7] = position + (rotation * new Vector3(size, size, size));
				Debug.DrawLine(vertices[0], vertices[1], color);
				Debug.DrawLine(vertices[0], vertices[2], color);
				Debug.DrawLine(vertices[2], vertices[3], color);
				Debug.DrawLine(vertices[1], vertices[3], color);
				Debug.DrawLine(vertices[0], vertices[4], color);
				Debug.DrawLine(vertices[1], vertices[5], color);
				Debug.DrawLine(vertices[2], vertices[6], color);
				Debug.DrawLine(vertices[3], vertices[7], color);
				Debug.DrawLine(vertices[4], vertices[5], color);
				Debug.DrawLine(vertices[4], vertices[6], color);
				Debug.DrawLine(vertices[6], vertices[7], color);
				Debug.DrawLine(vertices[5], vertices[7], color);
			}
		}
		
		/// <summary>
		/// max is added to min as an extent, not used as the opposite corner: min (1,1,1) with max
		/// (2,2,2) and no rotation draws out to (3,3,3).
		/// </summary>
		public static void Cuboid(Vector3 min, Vector3 max, Quaternion rotation, Color color)
		{
			if(active)
			{
				Vector3[] vertices = new Vector3[8];
				vertices[0] = min + (rotation * new Vector3(0.0f, 0.0f, 0.0f));
				vertices[1] = min + (rotation * new Vector3(max.x, 0.0f, 0.0f));
				vertices[2] = min + (rotation * new Vector3(0.0f, 0.0f, max.z));
				vertices[3] = min + (rotation * new Vector3(max.x, 0.0f, max.z));
				vertices[4] = min + (rotation * new Vector3(0.0f, max.y, 0.0f));
				vertices[5] = min + (rotation * new Vector3(max.x, max.y, 0.0f));
				vertices[6] = min + (rotation * new Vector3(0.0f, max.y, max.z));
				vertices[7] = min + (rotation * max);
				Debug.DrawLine(vertices[0], vertices[1], color);
				Debug.DrawLine(vertices[0], vertices[2], color);
				Debug.DrawLine(vertices[2], vertices[3], color);
				Debug.DrawLine(vertices[1], vertices[3], color);
				Debug.DrawLine(vertices[0], vertices[4], color);
				Debug.DrawLine(vertices[1], vertices[5], color);
				Debug.DrawLine(vertices[2], vertices[6], color);
				Debug.DrawLine(vertices[3], vertices[7], color);
				Debug.DrawLine(vertices[4], vertices[5], color);
				Debug.DrawLine(vertices[4], vertices[6], color);
				Debug.DrawLine(vertices[6], vertices[7], color);
				Debug.DrawLine(vertices[5], vertices[7], color);
			}
		}
		
		public static void Text(Vector3 position, string str)
		{
			if(active)
			{
				int index = FindTextsIndex(str);
			}
		}
		
		static int FindTextsIndex(string str)
		{
			return -1;
		}
		
		/// <summary>
		/// triangles holds vertex indices in groups of three, and integer division drops a trailing
		/// partial group, so 7 indices draw two triangles. Each vertex is scaled first, then offset
		/// by position.
		/// </summary>
		public static void Mesh(Vector3[] vertices, int[] triangles, Vector3 position, float scale)
		{
			if(active)
			{
				for(int i = 0; i < triangles.Length/3; i++)
				{
					int I = (i * 3);
					Debug.DrawLine(position + vertices[triangles[I]] * scale, position + vertices[triangles[I + 1]] * scale, Color.blue);
					Debug.DrawLine(position + vertices[triangles[I + 1]] * scale, position + vertices[triangles[I + 2]] * scale, Color.blue);
					Debug.DrawLine(position + vertices[triangles[I + 2]] * scale, position + vertices[triangles[I]] * scale, Color.blue);
					// Each edge gets an arrow ending 75% of the way along it, so the triangle's
					// winding order is visible.
					Arrow(position + vertices[triangles[I]] * scale, Vector3.Lerp(position + vertices[triangles[I]] * scale, position + vertices[triangles[I + 1]] * scale, 0.75f), Color.blue);
					Arrow(position + vertices[triangles[I + 1]] * scale, Vector3.Lerp(position + vertices[triangles[I + 1]] * scale, position + vertices[triangles[I + 2]] * scale, 0.75f), Color.blue);
					Arrow(position + vertices[triangles[I + 2]] * scale, Vector3.Lerp(position + vertices[triangles[I + 2]] * scale, position + vertices[triangles[I]] * scale, 0.75f), Color.blue);
				}
				for(int j = 0; j < vertices.Length; j++)
				{
					Text(position + vertices[j] * scale, "V" + j);
				}
			}
		}
		
		/// <summary>
		/// The head is one line from target back toward origin, tilted 30 degrees about world x and
		/// 20% as long as the shaft, so a shaft of length 5 gets a head of length 1.
		/// </summary>
		public static void Arrow(Vector3 origin, Vector3 target, Color color)
		{
			if(active)
			{
				Debug.DrawLine(origin, target, color);
				Debug.DrawLine(target, target + Quaternion.Euler(30.0f, 0.0f, 0.0f) * Vector3.Normalize(origin - target) * Vector3.Distance(origin, target) * 0.2f, color);
			}
		}

		/// <summary>
		/// Draws 0.25-unit world axes: blue for forward (z), green for up (y), red for right (x).
		/// </summary>
		public static void Axis(Vector3 position)
		{
			if(active)
			{
				Debug.DrawLine(position, position + (Vector3.forward * 0.25f), Color.blue);
				Debug.DrawLine(position, position + (Vector3.up * 0.25f), Color.green);
				Debug.DrawLine(position, position + (Vector3.right * 0.25f), Color.red);
			}
		}

		/// <summary>
		/// Same 0.25-unit axes, all three in one color.
		/// </summary>
		public static void Axis(Vector3 position, Color color)
		{
			if(active)
			{
				Debug.DrawLine(position, position + (Vector3.forward * 0.25f), color);
				Debug.DrawLine(position, position + (Vector3.up * 0.25f), color);
				Debug.DrawLine(position, position + (Vector3.right * 0.25f), color);
			}
		}
		
		/// <summary>
		/// Draws a 0.2-unit square in the world XY plane with its lower-right corner at position,
		/// extending up and toward negative x. When state is true, the diagonal from that corner to
		/// the upper-left corner is added as the tick.
		/// </summary>
		public static void CheckBox(Vector3 position, bool state, Color color)
		{
			if(active)
			{
				Vector3 X = Vector3.right;
				Vector3 a = (position + Vector3.up * 0.2f);
				Vector3 b = position;
				Vector3 c = (position + Vector3.up * 0.2f - X * 0.2f);
				Vector3 d = (position - X * 0.2f);
				Debug.DrawLine(a, c, color);
				Debug.DrawLine(b, a, color);
				Debug.DrawLine(b, d, color);
				Debug.DrawLine(d, c, color);
				if(state)
				{
					Debug.DrawLine(b, c, color);
				}
			}
		}
	}
}
