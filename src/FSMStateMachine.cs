/*
 * Owns a list of states and tracks the current one. The first state added becomes current and is
 * entered immediately. PerformTransition asks the current state where a transition leads, finds
 * that state by id and swaps to it, running the leave hook and then the enter hook. A missing
 * mapping or an unknown id logs an error and leaves the current state as it was.
 */
using System.Collections.Generic;
using UnityEngine;

public class FSMStateMachine {
    private List<FSMState> stateList = new List<FSMState>();

    public FSMState currentState { get; private set; }

    public void AddState(FSMState state) {
        stateList.Add(state);

        if (currentState == null) {
            currentState = state;
            currentState.DoBeforeEntering();
        }
    }

    public FSMState RetrieveState(StateId stateId) {
        // A linear search: with duplicate ids the first state added wins, and an unknown id gives
        // null.
        return stateList.Find(s => s.stateId == stateId);
    }

    /// <summary>
    /// Calling this before any AddState throws, because currentState is still null.
    /// </summary>
    public void PerformTransition(Transition transition) {
        StateId targetStateId;
        FSMState targetState = null;
        if (currentState.TryGetTargetState(transition, out targetStateId)) {
            targetState = RetrieveState(targetStateId);
        }

        if (targetState == null) {
            Debug.LogError("FSMStateMachine: no state for transition " + transition + " from " + currentState.stateId);
            return;
        }

        // The leave hook runs while the old state is still current, then current changes, then the
        // new state's enter hook runs.
        currentState.DoBeforeLeaving();
        currentState = targetState;
        currentState.DoBeforeEntering();
    }
}
