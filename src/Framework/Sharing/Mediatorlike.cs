/*
 * Generic publish-subscribe contract in which subscribers register per concrete message type, and
 * that type must derive from MessageType. Broadcast delivers a message and returns a bool, and
 * HasSubscriber tests whether a subscriber is registered.
 */
namespace Framework.Sharing
{
    public interface Mediatorlike<MessageType, SubscriberType>
    {
        bool Broadcast(MessageType message);

        void Subscribe<ConcreteMessageType>(SubscriberType subscriber)
            where ConcreteMessageType : MessageType;

        void Unsubscribe<ConcreteMessageType>(SubscriberType subscriber)
            where ConcreteMessageType : MessageType;

        bool HasSubscriber<ConcreteMessageType>(SubscriberType subscriber)
            where ConcreteMessageType : MessageType;
    }
}
