namespace Framework.PlasmaStateSystem
{
  /// <summary>
  /// A Transition is an edge between one State and the next.
  /// It can have a condition to limit the transition from one to the next.
  /// </summary>
  public class Transition : Transitionlike
  {
    protected Statelike targetState;
    /// <summary>
    /// Null means the transition always fires.
    /// </summary>
    protected TransitionCondition condition;

    /// <param name="targetState">What the state should become.</param>
    public Transition( Statelike targetState )
    {
      this.targetState = targetState;
    }

    /// <param name="targetState">What the state should become.</param>
    /// <param name="condition">Edge condition that must be satisfied before entering the partner state.</param>
    public Transition( Statelike targetState, TransitionCondition condition ) : this( targetState ) { this.condition = condition; }

    /// <returns>What this Transition's desired Statelike is.</returns>
    public Statelike GetState()
    {
      return targetState;
    }

    /// <returns>The condition this Transition uses.</returns>
    public TransitionCondition GetCondition()
    {
      return condition;
    }

    /// <returns>If this Transition is actually conditional.</returns>
    public bool IsConditional()
    {
      return ( condition != null );
    }

    /// <returns>Whether or not the condition is satisfied.</returns>
    public bool Passes()
    {
      // Throws when there is no condition, so callers check IsConditional first.
      return condition();
    }
  }
}
