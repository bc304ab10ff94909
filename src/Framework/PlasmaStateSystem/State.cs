/*
 * Hierarchical state node for the spark-driven StateMachine. A state has an optional superstate,
 * optional initial substates, one transition per spark type, and enter, update and exit delegates.
 * When a spark arrives, GetHandler walks up the superstate chain to the nearest state with a
 * matching transition. That state's Transition then expands its target into leaf states through
 * GetLeafStates. Each Invoke method runs the superstate chain, outermost first, before the state's
 * own delegate.
 */
using System.Collections.Generic;
using System;
using Framework.DataStructures;

namespace Framework.PlasmaStateSystem
{
  public class State : Statelike, Transitionable
  {
    protected string name;

    /// <summary>
    /// Keyed by the spark's exact runtime type, so a transition set for a base spark type does not
    /// fire for a derived one.
    /// </summary>
    protected Dictionary<Type, Transitionlike> transitions;
    protected Statelike superstate;
    /// <summary>
    /// Null marks a leaf; otherwise this state resolves to the leaves of these substates.
    /// </summary>
    protected Statelike[] initialStates;

    protected EnterAction Enter;
    protected UpdateAction Update;
    protected ExitAction Exit;

    public State()
    {
      transitions = new Dictionary<Type, Transitionlike>();
      if ( Enter == null ) { Enter = NullEnter; }
      if ( Update == null ) { Update = NullUpdate; }
      if ( Exit == null ) { Exit = NullExit; }
    }
    public State( string name ) : this()
    {
      this.name = name;
    }
    public State( string name, Statelike superstate ) : this( name )
    {
      this.superstate = superstate;
    }
    public State( string name, EnterAction enter ) : this( name )
    {
      Enter = enter;
    }
    public State( string name, Statelike superstate, EnterAction enter ) : this( name, superstate )
    {
      Enter = enter;
    }
    public State( string name, Statelike superstate, EnterAction enter, UpdateAction update, ExitAction exit ) : this( name, superstate, enter )
    {
      Update = update;
      Exit = exit;
    }

    public State( string name, EnterAction enter, UpdateAction update, ExitAction exit ) : this( name )
    {
      Enter = enter;
      Update = update;
      Exit = exit;
    }

    public string GetName()
    {
      return name;
    }

    /// <summary>
    /// Checks every ancestor but never the state itself. With C under B under A, C.IsSubstate(A)
    /// passes through B and returns true, while C.IsSubstate(C) returns false.
    /// </summary>
    public bool IsSubstate( Statelike superstate )
    {
      if ( this.superstate != null )
      {
        if ( this.superstate == superstate )
        {
          return true;
        }
        else
        {
          return this.superstate.IsSubstate( superstate );
        }
      }
      return false;
    }

    public Statelike GetHandler( Sparklike spark )
    {
      Statelike handlerState = null;
      if ( transitions.ContainsKey( spark.GetType() ) )
      {
        handlerState = this;
      }
      else if ( superstate != null )
      {
        handlerState = superstate.GetHandler( spark );
      }
      return handlerState;
    }

    /// <summary>
    /// For A with initial states B and C, and B with initial state D, the result is D then C. An
    /// empty array given to SetInitialStates yields no leaves at all.
    /// </summary>
    public Statelike[] GetLeafStates()
    {
      if ( initialStates != null )
      {
        List<Statelike> leafStates = new List<Statelike>();
        for ( int i = 0; i < initialStates.Length; i++ )
        {
          leafStates.AddRange( initialStates[i].GetLeafStates() );
        }
        return leafStates.ToArray();
      }
      return new Statelike[] { this };
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if this state already has a transition for the same
    /// spark type.
    /// </summary>
    public void SetTransition<SparkType>( Statelike targetState ) where SparkType : Sparklike
    {
      transitions.Add( typeof( SparkType ), new Transition( targetState ) );
    }

    public void SetTransition<SparkType>( Statelike targetState, TransitionCondition condition ) where SparkType : Sparklike
    {
      transitions.Add( typeof( SparkType ), new Transition( targetState, condition ) );
    }

    public void SetInitialStates( params Statelike[] initialStates )
    {
      this.initialStates = initialStates;
    }

    /// <summary>
    /// Returns null when there is no transition for the spark or when its condition fails;
    /// StateMachine treats null as no change.
    /// </summary>
    public Statelike[] Transition( Sparklike spark )
    {
      Statelike[] resultState = null;
      if ( transitions.ContainsKey( spark.GetType() ) )
      {
        Transitionlike transition = transitions[spark.GetType()];
        if ( transition.IsConditional() )
        {
          if ( transition.Passes() )
          {
            resultState = transition.GetState().GetLeafStates();
          }
        }
        else
        {
          resultState = transition.GetState().GetLeafStates();
        }
      }
      return resultState;
    }

    /// <summary>
    /// For D under B under A this runs A's enter, then B's, then D's. StateMachine calls it once
    /// per new leaf, so shared ancestors run once for each leaf entered.
    /// </summary>
    public void InvokeEnter()
    {
      if ( superstate != null )
      {
        superstate.InvokeEnter();
      }
      // Null delegates passed to the constructors are replaced with the defaults here, just before
      // the call.
      if ( Enter == null ) { Enter = NullEnter; }
      Enter();
    }

    public void InvokeUpdate()
    {
      if ( superstate != null )
      {
        superstate.InvokeUpdate();
      }
      if ( Update == null ) { Update = NullUpdate; }
      Update();
    }

    /// <summary>
    /// Exit also runs outermost first, so a superstate's exit action runs before its substate's.
    /// </summary>
    public void InvokeExit()
    {
      if ( superstate != null )
      {
        superstate.InvokeExit();
      }
      if ( Exit == null ) { Exit = NullExit; }
      Exit();
    }

    public void NullEnter()
    {
      Log( "Entering state: " + name );
    }

    public void NullExit()
    {
      Log( "Exiting state: " + name );
    }

    public void NullUpdate()
    {
    }

    public override string ToString()
    {
      return name;
    }

    void Log( string message )
    {
    }
  }
}
