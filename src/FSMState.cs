/*
 * Base class for one state of a finite-state machine. Each state maps a Transition to the StateId
 * it leads to. Subclasses implement Reason and Act and may override the enter and leave hooks,
 * which FSMStateMachine calls when it switches states.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class FSMState {
    private Dictionary<Transition, StateId> transitionMap = new Dictionary<Transition, StateId>();

    public StateId stateId { get; private set; }

    public FSMState(StateId stateId, FSMStateMachine stateMachine) {
        this.stateId = stateId;
    }

    public void AddTransition(Transition transition, StateId targetStateId) {
        // Adding the same transition again overwrites the earlier target instead of throwing.
        transitionMap[transition] = targetStateId;
    }

    public bool TryGetTargetState(Transition transition, out StateId targetStateId) {
        return transitionMap.TryGetValue(transition, out targetStateId);
    }

    public virtual void DoBeforeEntering() {
    }

    public virtual void DoBeforeLeaving() {
    }

    public abstract void Reason(GameObject player, GameObject npc);

    public abstract void Act(GameObject player, GameObject npc);
}
