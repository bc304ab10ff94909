/*
 * Exception that only passes its message to the base Exception.
 */
using System;

namespace Framework.Sharing
{
  public class ServiceNotInstantiatedException : Exception
  {
    public ServiceNotInstantiatedException( string str ) : base( str ) { }
  }
}
