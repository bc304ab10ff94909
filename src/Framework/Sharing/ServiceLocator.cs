/*
 * Static slot holding one service per pair of type arguments; subclasses share it. Get returns the
 * provided service, or else warns and then creates and caches a NullServiceType. A later Provide
 * replaces that fallback.
 */
namespace Framework.Sharing
{
  public class ServiceLocator<ServiceType, NullServiceType> where NullServiceType : ServiceType, new()
  {
    protected static ServiceType service;

    public static ServiceType Get()
    {
      if ( ServiceLocator<ServiceType, NullServiceType>.service != null )
      {
        return ServiceLocator<ServiceType, NullServiceType>.service;
      }
      UnityEngine.Debug.LogWarning( "No service provider in scene" );
      return ServiceLocator<ServiceType, NullServiceType>.service = new NullServiceType();
    }

    public static void Provide( ServiceType service )
    {
      ServiceLocator<ServiceType, NullServiceType>.service = service;
    }
  }
}
