/*
 * Defines two action types that carry stat data, and a trigger pickup. On contact, the pickup asks
 * every CoreBehaviour on the touching object to expose its handled action types to it. It then
 * sends one ApplyStatEffect to those components and destroys itself only if some receiver handled
 * it.
 */
using UnityEngine;

using Framework.InteractionSystem;
using Framework.StatSystem;
using Framework.Extensions;
using Framework.Entities;


namespace Assets.Framework.Classes.Experiments
{
	public class ApplyStatEffect : CoreAction
	{
		private StatEffect statEffect;

		public ApplyStatEffect(CoreBehaviour sender, StatEffect statEffect) : base(sender)
		{
			this.statEffect = statEffect;
		}

		public StatEffect GetStatEffect()
		{
			return statEffect;
		}
	}

	public class SendModifier : CoreAction
	{
		private StatType.Id statId;
		private Modifierlike modifier;

		public SendModifier(CoreBehaviour sender, StatType.Id statId, Modifierlike modifier) : base(sender)
		{
			this.statId = statId;
			this.modifier = modifier;
		}

		public StatType.Id GetStatId()
		{
			return statId;
		}

		public Modifierlike GetModifier()
		{
			return modifier;
		}
	}

	public class ExperimentalConsumable : CoreBehaviour
	{
		/// <summary>
		/// True picks the walk-speed effect (ScaleModifier 2 with 3.0f); false picks the
		/// max-jump-count effect (ShiftModifier 1 with 5.0f).
		/// </summary>
		public bool type;
		
		protected void OnTriggerEnter(Collider collider)
		{
			// This has to come before ExposedInteract, which only reaches components already
			// registered for the action's exact type.
			collider.gameObject.RequestExpose(this);

			bool sendApplyStatEffect = false;
			if(type)
				sendApplyStatEffect = ExposedInteract(new ApplyStatEffect(this, new StatEffect(StatType.WalkSpeed, new ScaleModifier(2), 3.0f)));
			else
				sendApplyStatEffect = ExposedInteract(new ApplyStatEffect(this, new StatEffect(StatType.MaxJumpCount, new ShiftModifier(1), 5.0f)));

			// If no component on the touching object has an ApplyStatEffect handler, nothing
			// received the action and the pickup stays in the scene.
			if(sendApplyStatEffect)
				Destroy(gameObject);
		}
		
		protected void Log(string message)
		{
			Debug.Log(message);
		}	
	}
}
