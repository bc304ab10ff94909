/*
 * Registry that maps each CoreBehaviour subtype to a NullComponentlike prototype. Get returns a
 * clone cast to the requested type. NullComponentsLocator reaches the registry through
 * ServiceLocator, with NullNullComponents as its second type argument.
 */
using System;
using System.Collections.Generic;

using Framework.Sharing;


namespace Framework.Entities
{
	//	Remember to register.
	public class NullComponentsLocator : ServiceLocator<NullComponents, NullNullComponents>
	{ }

	//	This will not add any themselves to any entities.
	public class NullComponents
	{
		public Dictionary<Type, NullComponentlike> nullComponents;
	
	
		public NullComponents()
		{
			nullComponents = new Dictionary<Type, NullComponentlike>();
		}

		/// <summary>
		/// Each component type registers once; a second Register for the same type throws before
		/// the dictionary changes.
		/// </summary>
		public void Register<EntityComponentType>(NullComponentlike nullComponent) where EntityComponentType : CoreBehaviour
		{
			if(nullComponents.ContainsKey(typeof(EntityComponentType)))
			{
				throw new ArgumentException("Entity component: " + nullComponent.GetType().Name + " already registered with NullComponents.");
			}
			nullComponents.Add(typeof(EntityComponentType), nullComponent);
		}

		/// <summary>
		/// Unregistered types throw. The clone is cast to the requested type, so the registered
		/// prototype must clone into that component type.
		/// </summary>
		public EntityComponentType Get<EntityComponentType>() where EntityComponentType : CoreBehaviour
		{
			if(!nullComponents.ContainsKey(typeof(EntityComponentType)))
			{
				throw new ArgumentException("Entity component: " + typeof(EntityComponentType).Name + " has not yet been registered with NullComponents");
			}
			return ((EntityComponentType)nullComponents[typeof(EntityComponentType)].Clone());
		}
	}

	public class NullNullComponents : NullComponents
	{ }
}
