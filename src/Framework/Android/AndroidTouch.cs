/*
 * Static versions of the touch-region checks that need no instance. The only shared state is one
 * drag start point used by both TouchVectorFromStart overloads, so gestures tracked by different
 * callers overwrite each other's start. IsTouchInRect and GetTouchInRect use the same top-origin
 * rectangle test as PositionInRect.
 */
using UnityEngine;
using Framework.Utility;

namespace Framework.Android
{
	public class AndroidTouch
	{
		private static Vector2 touchBeginPosition;

		public AndroidTouch ()
		{

		}

		// Returns true when screen is tapped, within boundaries.
		public static bool IsTouchInRect(Rect rect)
		{
			// Detect touch position.
			if (Input.touchCount > 0) 
			{
					foreach (Touch t in Input.touches)
					{
						if (PositionInRect (t.position, rect)) {
							return true;
					}
					}
			} 
			else if (Input.GetMouseButton (0) && PositionInRect (Input.mousePosition, rect)) 
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Returns the first touch inside, a default Touch when only the mouse is inside, and null
		/// when nothing is, so callers can tell no input from input.
		/// </summary>
		public static Touch? GetTouchInRect(Rect rect)
		{
			if (Input.touchCount > 0) 
			{
					foreach (Touch t in Input.touches) 
					{
						if (PositionInRect (t.position, rect)) {
							return t;
					}
					}
			} 
			else if (Input.GetMouseButton (0) && PositionInRect (Input.mousePosition, rect)) {
				return new Touch();
			}

			return null;
		}
		
		//Helper method that returns true if touchPosition is within rectangle boundaries.
		private static bool PositionInRect(Vector2 position, Rect rect)
		{
			if (position.x >= (rect.x) && 
			    position.x <= (rect.x+rect.width) &&
			    (Screen.height-position.y) >= (rect.y) &&
			    (Screen.height-position.y) <= (rect.y+rect.height))
			{
				return true;
			}
			
			return false;
		}
		
		public static Vector2 TouchVectorFromStart()
		{
			Vector2 returnVector = new Vector2(0, 0);
			
			if (Input.touchCount > 0) 
			{
				// Only the first touch is followed; its Began phase resets the shared start point.
				if (Input.GetTouch (0).phase == TouchPhase.Began)
				{
					touchBeginPosition = Input.GetTouch(0).position;
				}
				
				if (Input.GetTouch(0).position != touchBeginPosition)
				{
					
					returnVector = (Input.GetTouch(0).position - touchBeginPosition);
				}
			}
			else
			{			
				if (Input.GetMouseButtonDown(0))
				{
					touchBeginPosition = Input.mousePosition.ToVector2();
				}
				if (Input.GetMouseButton(0) && Input.mousePosition.ToVector2() != touchBeginPosition)
				{
					returnVector = Input.mousePosition.ToVector2() - touchBeginPosition;
				}
			}
			
			
			return returnVector;
		}

		/// <summary>
		/// When touches are active the argument must hold a value, since reading Value on an empty
		/// nullable throws; with no touches it is ignored and the mouse is used.
		/// </summary>
		public static Vector2 TouchVectorFromStart(Touch? touch)
		{
			Vector2 returnVector = new Vector2(0, 0);
			
			if (Input.touchCount > 0) 
			{
				if (touch.Value.phase == TouchPhase.Began)
				{
					touchBeginPosition = touch.Value.position;
				}

				if (touch.Value.position != touchBeginPosition)
				{
					
					returnVector = (touch.Value.position - touchBeginPosition);
				}
			}
			else
			{			
				if (Input.GetMouseButtonDown(0))
				{
					touchBeginPosition = Input.mousePosition.ToVector2();
				}
				if (Input.GetMouseButton(0) && Input.mousePosition.ToVector2() != touchBeginPosition)
				{
					returnVector = Input.mousePosition.ToVector2() - touchBeginPosition;
				}
			}
			
			
			return returnVector;
		}
	}
}
