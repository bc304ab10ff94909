/*
 * Times how long a target transform takes to go from within 2 units of start to within 2 units of
 * finish, and logs the elapsed TimeSpan. DateTime.Now is wall-clock time, so Time.timeScale does
 * not affect the result. Both points and the line between them are drawn every frame.
 */
using System;
using UnityEngine;

using Framework.Entities;
using Framework.Debugging;


namespace Framework.Debugging
{
	public class PositionTimer : CoreBehaviour
	{
		public Transform target;
		public Vector3 start;
		public Vector3 finish;
		
		public bool timeRunning = false;
		private DateTime startTime;
		private DateTime finishTime;
		
		protected override void InnerUpdate ()
		{
			if(target == null)
				return;
			
			// Timing starts only while not running, so passing near start again mid-run does not
			// reset the clock.
			if(!timeRunning && Vector3.Distance(target.position, start) < 2.0f)
			{
				timeRunning = true;
				startTime = DateTime.Now;
			}
			
			if(timeRunning && Vector3.Distance(target.position, finish) < 2.0f)
			{
				timeRunning = false;
				finishTime = DateTime.Now;
				Debug.Log("Time taken: " + (finishTime - startTime));
			}
			
			Draw.Axis(start, Color.red);
			Draw.Axis(finish, Color.red);
			Draw.Line(start, finish, Color.red);
		}
	}
}
