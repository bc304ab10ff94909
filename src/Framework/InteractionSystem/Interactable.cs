/*
 * Contract for objects that exchange Actionlike messages. It offers exposed, self, direct and
 * plain interact calls, each with an optional announce flag and a bool result, and a Receive entry
 * point. An expose mechanism lets one Interactable be registered against an action type on another
 * and cleared again.
 */
using UnityEngine;

namespace Framework.InteractionSystem
{
    public interface Interactable
    {
        GameObject GetGameObject();

        object GetSelf();

        bool Announce(Actionlike action);

        bool ExposedInteract(Actionlike action);
        bool ExposedInteract(Actionlike action, bool announce);

        bool SelfInteract(Actionlike action);
        bool SelfInteract(Actionlike action, bool announce);

        bool DirectInteract(GameObject gameObject, Actionlike action);
        bool DirectInteract(GameObject gameObject, Actionlike action, bool announce);

        bool Interact(Actionlike action);
        bool Interact(Actionlike action, bool announce);

        bool Receive(Actionlike action);

        void RequestExpose(Interactable requester);

        void Expose(System.Type actType, Interactable interactable);

        void ClearExposed(Interactable interactable);
    }
}
