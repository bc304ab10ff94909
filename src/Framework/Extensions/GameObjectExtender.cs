/*
 * GameObject and Transform helpers. RequestExpose and Interact fan a request or an action out to
 * every CoreBehaviour on one game object, and RecursivelyFindChild searches a hierarchy by name.
 */
using System;
using UnityEngine;

using Framework.Entities;
using Framework.InteractionSystem;


namespace Framework.Extensions
{
	public static class GameObjectExtender
	{
		public static void RequestExpose(this GameObject gameObject, Interactable requester)
		{
			CoreBehaviour[] components = gameObject.GetComponents<CoreBehaviour>();
			for(int i = 0; i < components.Length; i++)
			{
				components[i].RequestExpose(requester);
			}
		}

		/// <summary>
		/// Returns true if at least one component's Receive handled the action. A
		/// NullReferenceException is caught and logged, and the result then reflects only
		/// components reached before it.
		/// </summary>
		public static bool Interact(this GameObject gameObject, Actionlike action)
		{
			int interactionResults = 0;
			try
			{
				CoreBehaviour[] components = gameObject.GetComponents<CoreBehaviour>();
				for(int i = 0; i < components.Length; i++)
				{
					if(components[i].Receive(action))
					{
						interactionResults++;
					}
				}
			}
			catch(NullReferenceException)
			{
				Debug.LogError("gameObject: " + (gameObject != null));
				if(gameObject != null)
				{
					Debug.LogError("coreBehaviour: " + (gameObject.GetComponents<CoreBehaviour>() != null));
				}
			}
			return (interactionResults > 0);
		}

		/// <summary>
		/// Depth-first search that checks the transform itself before its children, in index order;
		/// the first match wins, and null means no match.
		/// </summary>
		public static Transform RecursivelyFindChild(this Transform transform, string targetName)
		{
			if(transform.name == targetName)
				return transform;

			for(int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i).RecursivelyFindChild(targetName);
				if(child != null)
					return child;
			}
			return null;
		}
	}
}
