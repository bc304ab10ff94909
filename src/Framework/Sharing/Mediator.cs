/*
 * Generic publish-subscribe base that stores subscribers in a ListMap under the message type they
 * subscribed to. Subscribe checks HasSubscriber first, so a subscriber is stored at most once per
 * type. Broadcast is left to subclasses such as ActionMediator.
 */
using System;
using Framework.DataStructures;

namespace Framework.Sharing
{
  public abstract class Mediator<MessageType, SubscriberType> : Mediatorlike<MessageType, SubscriberType>
  {
    protected ListMap<Type, SubscriberType> messageMap;

    public Mediator()
    {
      this.messageMap = new ListMap<Type, SubscriberType>();
    }

    /// <summary>
    /// The key is the type argument itself, and ActionMediator looks up a message's runtime type,
    /// so subscribers must subscribe with the exact concrete type.
    /// </summary>
    public void Subscribe<ConcreteMessageType>( SubscriberType subscriber ) where ConcreteMessageType : MessageType
    {
      if ( !HasSubscriber<ConcreteMessageType>( subscriber ) )
      {
        messageMap.Add( typeof( ConcreteMessageType ), subscriber );
        Log( "Subscribed " + subscriber + " of message " + typeof( ConcreteMessageType ).Name + " to " + GetType().Name );
      }
    }

    public void Unsubscribe<ConcreteMessageType>( SubscriberType subscriber ) where ConcreteMessageType : MessageType
    {
      messageMap.Remove( typeof( ConcreteMessageType ), subscriber );
      Log( "Unsubscribed " + subscriber + " of message " + typeof( ConcreteMessageType ).Name + " to " + GetType().Name );
    }

    public bool HasSubscriber<ConcreteMessageType>( SubscriberType subscriber ) where ConcreteMessageType : MessageType
    {
      return messageMap.Contains( typeof( ConcreteMessageType ), subscriber );
    }

    void Log( string message )
    {
    }

    public abstract bool Broadcast( MessageType message );
  }
}
