/*
 * Awake registers a new ActionMediator and a new ItemDefinitions with their locators. This
 * replaces any Null fallback cached by an earlier Get.
 */
using UnityEngine;
using Framework.InteractionSystem;
using Framework.ItemSystem;

namespace Framework.Sharing
{
  public class ServiceProvider : MonoBehaviour
  {
    protected void Awake()
    {
      ServiceLocator<ActionMediator, NullActionMediator>.Provide( new ActionMediator() );
      ServiceLocator<ItemDefinitions, NullItemDefinitions>.Provide( new ItemDefinitions() );
    }
  }
}
