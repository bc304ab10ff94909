/*
 * Checks whether touches or the left mouse button fall inside a screen rectangle, then reports
 * drag offsets, per-frame movement or the object under the point. TouchInRegion records in the
 * mouse field whether its last hit came from the mouse. The vector and object methods read that
 * flag to choose touch or mouse handling.
 */
using UnityEngine;
using Framework.Utility;

namespace Assets.FrameworkAssets.Classes.Android
{
	public class TouchRegion
	{
		private Rect rect;
		private Vector2 touchBeginPosition;
		/// <summary>
		/// Set only by TouchInRegion; stays true after a mouse hit until a later TouchInRegion call
		/// finds a touch inside.
		/// </summary>
		private bool mouse;

		public TouchRegion(Rect rect)
		{
			this.rect = rect;
			mouse = false;
		}

		public void SetRect(Rect rect)
		{
			this.rect = rect;
		}

		public void SetTouchBeginPosition(Vector2 position)
		{
			touchBeginPosition = position;
		}

		// Returns true when screen is tapped, within boundaries.
		public bool TouchInRegion()
		{
			// Detect touch position.
			if (Input.touchCount > 0) 
			{
				foreach (Touch t in Input.touches) 
				{
					// Returns on the first touch inside; the mouse is checked only when no touch
					// is active at all.
					if (PositionInRect (t.position, rect)) {
						mouse = false;
						return true;
					}
				}
			} 
			else if (Input.GetMouseButton (0) && PositionInRect (Input.mousePosition, rect)) 
			{
				mouse = true;
				return true;
			}
			
			return false;
		}

		public Touch GetTouchInRegion()
		{
			Touch returnTouch = new Touch();

			if (Input.touchCount > 0)
			{
					// Unlike TouchInRegion this keeps scanning, so the last matching touch wins;
					// with none a default Touch comes back.
					foreach (Touch t in Input.touches)
					{
						
						if (PositionInRect (t.position, rect)) {
							returnTouch = t;
						}
					}
			}

			return returnTouch;
		}

		//Helper method that returns vector from origin to current position.
		public Vector2 TouchVectorInRegion()
		{
			Vector2 returnVector = new Vector2(0, 0);

			if (!mouse) {	
				if (TouchInRegion()) {
					
					Touch t = GetTouchInRegion();
					
					if (t.phase == TouchPhase.Began) {
						touchBeginPosition = t.position;
					}
					
					// Example: begin (100, 200) and current (130, 180) give (30, -20); an
					// unchanged position leaves the zero vector.
					if (t.position != touchBeginPosition) {
						
						returnVector = (t.position - touchBeginPosition);
					}
				}
			} else {			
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

		public Vector2 TouchDeltaVectorInRegion()
		{
			Vector2 returnVector = new Vector2(0, 0);
			
			if (!mouse) {	
				if (TouchInRegion()) {
					// deltaPosition is the movement since the previous frame, while the mouse
					// branch returns the offset from where the button went down.
					returnVector = GetTouchInRegion().deltaPosition;
				}
			} else {			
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

		public GameObject TouchObject()
		{
			if (!mouse) {	
				if (TouchInRegion()) {					
					
					Touch t = GetTouchInRegion();
					
					if (t.phase == TouchPhase.Ended)
					{
						RaycastHit hit;
						Ray ray = Camera.main.ScreenPointToRay(t.position);
						if (Physics.Raycast(ray, out hit, 100))
						{							
							return hit.transform.gameObject;
						}
					}					
				}
			} else {			
				if (Input.GetMouseButtonDown(0))
				{					
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(ray, out hit, 100))
					{							
						return hit.transform.gameObject;
					}					
				}
			} 
			return null;
		}
		
		//Helper method that returns true if touchPosition is within rectangle boundaries.
		private static bool PositionInRect(Vector2 position, Rect rect)
		{
			// Input positions count y up from the bottom, while the rectangle is read with y down
			// from the top: on a 1080-pixel screen y 1000 becomes 80, inside a rect at y 0 with
			// height 100. Edges count as inside.
			if (position.x >= (rect.x) && 
				position.x <= (rect.x+rect.width) &&
			    (Screen.height-position.y) >= (rect.y) &&
			    (Screen.height-position.y) <= (rect.y+rect.height))
			{
				return true;
			}
			
			return false;
		}
	}

}
