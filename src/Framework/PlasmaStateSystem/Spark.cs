/*
 * Abstract base for sparks; transitions match a spark by its exact runtime type.
 */
namespace Framework.PlasmaStateSystem
{
  public abstract class Spark : Sparklike
  {
  }
}
