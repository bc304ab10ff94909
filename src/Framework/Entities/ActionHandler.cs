/*
 * Delegate type for callbacks that take a CoreAction and return nothing.
 */
namespace Framework.Entities
{
    public delegate void ActionHandler(CoreAction action);
}
