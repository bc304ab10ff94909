namespace Framework.StatSystem
{
  /// <summary>
  /// Registry of stat kinds. Each Id is a sequential number, in declaration order.
  /// </summary>
  public static class StatType
  {
    private static int id = 0;

    public static readonly Id Example = Allocate();
    public static readonly Id WalkSpeed = Allocate();
    public static readonly Id JumpHeight = Allocate();
    public static readonly Id MaxJumpCount = Allocate();

    private static Id Allocate()
    {
      return new Id( id++ );
    }

    public struct Id
    {
      private int value;

      internal Id( int value )
      {
        this.value = value;
      }

      public override string ToString()
      {
        return string.Empty + value;
      }
    }
  }
}
