/*
 * Runs a set of active leaf states, several at once for orthogonal regions, driven by queued
 * sparks. Ignite only queues a spark. Update first handles every spark queued so far, then updates
 * each active state. A successful transition exits every active leaf under the handling state and
 * enters the new leaves. SetInitialState must be called before Update, GetState or HasState,
 * because the active list is null until then.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

namespace Framework.PlasmaStateSystem
{
  public class StateMachine : Ignitable, Statable, StateMachinelike, Updatable
  {
    /// <summary>
    /// Holds only leaf states; superstates are reached through their substates.
    /// </summary>
    protected List<Statelike> state;
    protected List<Sparklike> sparkQueue;

    public StateMachine()
    {
      sparkQueue = new List<Sparklike>();
    }

    public void SetInitialState( params Statelike[] state )
    {
      this.state = GetInitialState( state );
    }

    public Statelike[] GetState()
    {
      return state.ToArray();
    }

    /// <summary>
    /// True if the state is active or is an ancestor of an active leaf; with D active under B, both
    /// HasState(D) and HasState(B) are true.
    /// </summary>
    public bool HasState( Statelike state )
    {
      bool contains = false;
      for ( int i = 0; i < this.state.Count; i++ )
      {
        if ( this.state[i].IsSubstate( state ) )
        {
          contains = true;
          break;
        }
      }
      return this.state.Contains( state ) || contains;
    }

    public void Ignite( Sparklike spark )
    {
      Log( "\nIgniting: " + spark.GetType().Name );
      sparkQueue.Add(spark);
    }

    /* Called soley by the owner.
     * Throughout the update processes as part of individual States
     * can be anticipated that additional Ignitions will occur.
     * These will be queued, but not performed until the Update tick next happens.
     */
    public void Update()
    {
      // Sparks are handled first so that this tick's updates run on the states the transitions
      // produced.
      HandleSparks();

      // Update the rest of the State, even Sparks that were added this update
      // will receive an Update as the default (Null) case.
      for ( int i = 0; i < state.Count; i++ )
      {
        state[i].InvokeUpdate();
      }
    }

    /// <summary>
    /// Example: active leaves are D and C, D is under B, and B handles a spark that targets E. D
    /// exits and is removed, C stays, and E is added and entered, leaving C and E.
    /// </summary>
    protected void UpdateState( Statelike handlingState, Statelike[] newState )
    {
      List<Statelike> stateSnapshot = GetStateSnapshot();
      for ( int i = 0; i < stateSnapshot.Count; i++ )
      {
        if ( stateSnapshot[i].IsSubstate( handlingState ) || stateSnapshot[i] == handlingState )
        {
          stateSnapshot[i].InvokeExit();
          state.Remove( stateSnapshot[i] );
        }
      }

      // Assignment
      for ( int i = 0; i < newState.Length; i++ )
      {
        state.Add( newState[i] );
        newState[i].InvokeEnter();
      }
    }

    protected List<Statelike> GetInitialState( Statelike[] state )
    {
      List<Statelike> initialState = new List<Statelike>();
      for ( int i = 0; i < state.Length; i++ )
      {
        initialState.AddRange( state[i].GetLeafStates() );
      }
      return initialState;
    }

    private List<Statelike> GetStateSnapshot()
    {
      List<Statelike> stateCopy = new List<Statelike>();
      for ( int i = 0; i < this.state.Count; i++ )
      {
        stateCopy.Add( state[i] );
      }
      return stateCopy;
    }

    private List<Sparklike> GetSparkQueueSnapshot()
    {
      List<Sparklike> sparkQueueCopy = new List<Sparklike>();
      for ( int i = 0; i < sparkQueue.Count; i++ )
      {
        sparkQueueCopy.Add( sparkQueue[i] );
      }
      return sparkQueueCopy;
    }

    private void HandleSparks()
    {
      // Copying the queue first means sparks ignited during handling, for example by enter or exit
      // actions, wait until the next Update.
      List<Sparklike> sparkQueueCopy = GetSparkQueueSnapshot();
      for ( int i = 0; i < sparkQueueCopy.Count; i++ )
      {
        HandleSpark( sparkQueueCopy[i] );
      }
    }

    private void HandleSpark( Sparklike spark )
    {
      Log( "Spark queue: " + string.Join( ", ", sparkQueue.Select( i => i.GetType().Name ).ToArray() ) );
      Log( "State before transition (" + spark.GetType().Name + "): " + string.Join( ", ", state.Select( j => j.ToString() ).ToArray() ) );

      List<Statelike> stateSnapshot = GetStateSnapshot();
      for ( int i = 0; i < stateSnapshot.Count; i++ )
      {
        // When two leaves share a handling superstate, the first transition removes both, so the
        // second leaf is skipped and the spark fires only once.
        if ( state.Contains( stateSnapshot[i] ) ) // This check is in place to keep orthogonal regions working.
        {
          Statelike targetState = stateSnapshot[i].GetHandler( spark );
          if ( targetState != null )
          {
            Statelike[] transition = targetState.Transition( spark );
            if ( transition != null ) // <--- This could be because it is a conditional state transition.
            {
              UpdateState( targetState, transition );
            }
          }
        }
      }

      // Removes the handled spark from the live queue and leaves any sparks added during handling
      // in place.
      sparkQueue.Remove( spark );
      Log( "State after transition (" + spark.GetType().Name + "): " + string.Join( ", ", state.Select( j => j.ToString() ).ToArray() ) );
    }

    void Log( string message )
    {
    }
  }
}
