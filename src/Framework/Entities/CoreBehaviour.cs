/*
 * Base component for entities that exchange typed actions. Subclasses register one handler per
 * action type in InnerAwake. In Start, each CoreBehaviour asks its sibling components to expose
 * their handled types to it, which fills exposedComponents for ExposedInteract. SelfInteract and
 * DirectInteract deliver to every CoreBehaviour on a game object through the GameObject extension.
 * Awake, Start and Update wrap virtual Inner hooks, and Update also advances the state machine
 * once SetInitialState has created one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using Framework.InteractionSystem;
using Framework.PlasmaStateSystem;
using Framework.DataStructures;
using Framework.Extensions;
using Framework.StatSystem;
using Framework.Sharing;


namespace Framework.Entities
{
	[AddComponentMenu("Scripts/Framework/Entity Component")]
	public class CoreBehaviour : MonoBehaviour, Interactable, Statable
	{
		/// <summary>
		/// Null until SetInitialState runs; Update skips it while it is null, but TransformState
		/// requires it.
		/// </summary>
		protected StateMachinelike stateMachine;
		/// <summary>
		/// Maps an action type to every component that exposed a handler for it; filled by Expose.
		/// </summary>
		protected ListMap<Type, Interactable> exposedComponents;
		/// <summary>
		/// One handler per exact action type; keys are what RequestExpose offers to other
		/// components.
		/// </summary>
		protected Dictionary<Type, ActionHandler> actionMap;
		/// <summary>
		/// Set after InnerAwake returns, so AddActionHandler can flag registrations made later.
		/// </summary>
		protected bool awake;
		
		private Attributes attributes;
		
		
		/// <summary>
		/// Creates the collections at construction, so they exist before Awake or any Expose call
		/// arrives.
		/// </summary>
		public CoreBehaviour()
		{
			exposedComponents = new ListMap<Type, Interactable>();
			actionMap = new Dictionary<Type, ActionHandler>();
		}
		
		public GameObject GetGameObject()
		{
			return gameObject;
		}

		#region Component
		public bool HasExposedComponent(Interactable component)
		{
			return exposedComponents.Contains(component);
		}
		#endregion

		#region Actions
		public bool HasExposedAction<ActionType>()
		{
			return exposedComponents.ContainsKey(typeof(ActionType));
		}
		#endregion

		#region Interactable
		public object GetSelf()
		{
			return gameObject;
		}
		#endregion

		#region Announceable
		public bool Announce(Actionlike action)
		{
			Log(this + " announcing action: " + action);
			return ServiceLocator<ActionMediator, NullActionMediator>.Get().Broadcast(action);
		}
		#endregion

		#region Interacting
		public bool ExposedInteract(Actionlike action)
		{
			return ExposedInteract(action, false);
		}

		/// <summary>
		/// Counts receivers that handled the action, plus one if announce is set and the broadcast
		/// succeeds, and returns true when the count is above zero.
		/// </summary>
		public bool ExposedInteract(Actionlike action, bool announce)
		{
			Log(this + " exposed interacting action: " + action);
			int interactionResults = 0;
			if(exposedComponents.ContainsKey(action.GetType()))
			{
				for(int exposeIndex = 0; exposeIndex < exposedComponents[action.GetType()].Count; exposeIndex++)
				{
					// Receivers whose GetSelf is this component's own game object are skipped, so
					// only components exposed from other objects get the action.
					if((GameObject)exposedComponents[action.GetType()][exposeIndex].GetSelf() != gameObject && exposedComponents[action.GetType()][exposeIndex].Receive(action))
					{
						Log(this + " acted " + action.GetType().Name + " upon " + exposedComponents[action.GetType()][exposeIndex]);
						interactionResults++;	// Always here in case the action is blocked
					}
				}
			}
			if(announce && Announce(action))
			{
				interactionResults++;
			}
			return (interactionResults > 0);
		}

		public bool SelfInteract(Actionlike action)
		{
			return SelfInteract(action, false);
		}

		/// <summary>
		/// Delivers to every CoreBehaviour on this object, this one included, through the
		/// GameObject extension.
		/// </summary>
		public bool SelfInteract(Actionlike action, bool announce)
		{
			Log(this + " self interacting action: " + action);
			int interactionResults = 0;
			if(gameObject.Interact(action))
			{
				interactionResults++;	// Always here in case the action is blocked
			}
			if(announce && Announce(action))
			{
				interactionResults++;
			}
			return (interactionResults > 0);
		}

		public bool DirectInteract(GameObject gameObject, Actionlike action)
		{
			return DirectInteract(gameObject, action, false);
		}

		/// <summary>
		/// The gameObject parameter hides the inherited property, so the action goes to the object
		/// passed in.
		/// </summary>
		public bool DirectInteract(GameObject gameObject, Actionlike action, bool announce)
		{
			int interactionResults = 0;
			if(gameObject.Interact(action))
			{
				interactionResults++;	// Always here in case the action is blocked
			}
			if(announce && Announce(action))
			{
				interactionResults++;
			}
			return (interactionResults > 0);
		}
		
		public bool Interact(Actionlike action)
		{
			return Interact(action, false);
		}

		/// <summary>
		/// Short-circuits: when SelfInteract returns true, exposed components are not tried.
		/// </summary>
		public bool Interact(Actionlike action, bool announce)
		{
			return SelfInteract(action, announce) || ExposedInteract(action, announce);
		}
		#endregion

		#region IReceiver
		/// <summary>
		/// Lookup uses the exact runtime type, so a subclass of a registered action has its own key
		/// and is not handled.
		/// </summary>
		public bool Receive(Actionlike action)
		{
			if(action.GetType().IsSubclassOf(typeof(CoreAction)))
			{
				if(actionMap.ContainsKey(action.GetType()))
				{
					actionMap[action.GetType()].Invoke((CoreAction)action);
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Exposable
		public void Expose(Type actionType, Interactable component)
		{
			Log(ToString() + ", has exposed component: " + component.ToString() + " for action: " + actionType.Name);
			exposedComponents.Add(actionType, component);
		}

		/// <summary>
		/// Offers each handled action type to the requester, which records this component under
		/// that type.
		/// </summary>
		public void RequestExpose(Interactable requester)
		{
			foreach(KeyValuePair<Type, ActionHandler> action in actionMap)
			{
				requester.Expose(action.Key, this);
			}
		}

		public void ClearExposed(Interactable interactable)
		{
			exposedComponents.Remove(interactable);
		}
		#endregion

		#region Statable
		/// <summary>
		/// Each call replaces any existing state machine with a new one.
		/// </summary>
		public void SetInitialState(params Statelike[] state)
		{
			stateMachine = new StateMachine();
			stateMachine.SetInitialState(state);
		}

		public Statelike[] GetState()
		{
			return stateMachine.GetState();
		}

		public bool HasState(Statelike state)
		{
			return stateMachine.HasState(state);
		}
		#endregion

		public override string ToString()
		{
			return GetType().Name;
		}
		
		/// <summary>
		/// awake is set after InnerAwake, so handlers added inside it do not trigger the error.
		/// </summary>
		protected void Awake()
		{
			InnerAwake();
			awake = true;
		}
		
		protected void Start()
		{
			// Siblings have all finished Awake by now, so their actionMaps are complete when they
			// are asked to expose.
			ExposeSelf();
			InnerStart();
		}
		
		protected void Update()
		{
			if(stateMachine != null)
			{
				stateMachine.Update();
			}
			InnerUpdate();
		}

		protected virtual void InnerAwake()
		{ }
		
		protected virtual void InnerStart()
		{ }

		protected virtual void InnerUpdate()
		{ }

		protected void TransformState(CoreAction action)
		{
			stateMachine.Ignite(action);
		}

		protected void ExposeSelf()
		{
			CoreBehaviour[] components = GetComponents<CoreBehaviour>();
			for(int i = 0; i < components.Length; i++)
			{
				if(components[i] != this)
					components[i].RequestExpose(this);
			}
		}

		/// <summary>
		/// Wraps the typed handler in a cast lambda keyed by its type. Registering a type twice
		/// throws ArgumentException from Dictionary.Add, and handlers added after Start may never
		/// be exposed.
		/// </summary>
		protected void AddActionHandler<ActionType>(Action<ActionType> actionHandler) where ActionType : CoreAction
		{
			if(awake)
			{
				Debug.LogError("AddActionHandler should not be in any method other than InnerAwake! This may result in failed interactions.");
			}
			actionMap.Add(typeof(ActionType), (action) => { actionHandler((ActionType)action); });
			Log(this + " has action handler for action: " + typeof(ActionType).Name);
		}

		/// <summary>
		/// Subscribes the given subscriber to the mediator for this type, then registers the local
		/// handler.
		/// </summary>
		protected void AddGlobalActionHandler<ActionType>(Interactable subscriber, Action<ActionType> actionHandler) where ActionType : CoreAction
		{
			ServiceLocator<ActionMediator, NullActionMediator>.Get().Subscribe<ActionType>(subscriber);
			AddActionHandler(actionHandler);
		}

		/// <summary>
		/// The body is empty, so calls made from this class log nothing; a subclass that declares
		/// its own Log only hides it for its own calls.
		/// </summary>
		protected void Log(string message)
		{
		}
	}
}
