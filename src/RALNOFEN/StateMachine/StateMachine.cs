using System;
using System.Collections.Generic;

namespace RALNOFEN.StateMachine
{
    /// <summary>
    /// A state machine of named states joined by transitions. A transition is taken when a trigger
    /// its conditions name is activated while its source state is current: the source state's exit
    /// runs, then the target becomes current and its enter runs (which may activate the next
    /// trigger at once). TBool names the machine's boolean parameters; TTrigger its triggers.
    /// </summary>
    public class StateMachine<TBool, TTrigger>
        where TBool : struct, Enum
        where TTrigger : struct, Enum
    {
        private readonly bool verbose;
        private readonly List<State> states = new List<State>();
        private readonly Dictionary<State, List<Transition>> transitions = new Dictionary<State, List<Transition>>();
        private State entryState;

        /// <summary>
        /// The state the machine is in; null before Start.
        /// </summary>
        public State CurrentState { get; private set; }

        /// <param name="verbose">Logs each transition.</param>
        public StateMachine(bool verbose)
        {
            this.verbose = verbose;
        }

        /// <summary>
        /// Adds the state the machine enters on Start.
        /// </summary>
        public void AddEntryState(State state)
        {
            AddState(state);
            entryState = state;
        }

        public void AddState(State state)
        {
            if (state == null) throw new ArgumentNullException(nameof(state));
            if (states.Contains(state)) return;
            states.Add(state);
            transitions[state] = new List<Transition>();
        }

        /// <summary>
        /// A transition from one added state to another, taken when all its conditions hold.
        /// </summary>
        public void AddTransition(State from, State to, params TransitionCondition[] conditions)
        {
            if (!transitions.ContainsKey(from) || !transitions.ContainsKey(to))
            {
                throw new ArgumentException($"Transition {from?.Name} -> {to?.Name}: both states must be added first.");
            }
            transitions[from].Add(new Transition(to, conditions));
        }

        /// <summary>
        /// A condition that holds when the trigger is activated.
        /// </summary>
        public TransitionCondition CreateTriggerCondition(TTrigger trigger) => new TransitionCondition(trigger);

        /// <summary>
        /// Enters the entry state.
        /// </summary>
        public void Start()
        {
            if (entryState == null) throw new InvalidOperationException("StateMachine started without an entry state.");
            CurrentState = null;
            Enter(entryState);
        }

        /// <summary>
        /// Runs the current state's update.
        /// </summary>
        public void Update()
        {
            CurrentState?.OnUpdate();
        }

        /// <summary>
        /// Takes the current state's first transition that the trigger satisfies, now. A trigger
        /// no transition of the current state takes is dropped.
        /// </summary>
        public void ActivateTriggerImmediate(TTrigger trigger)
        {
            if (CurrentState == null) return;
            foreach (Transition transition in transitions[CurrentState])
            {
                if (transition.IsSatisfiedBy(trigger))
                {
                    if (verbose) UnityEngine.Debug.Log($"[StateMachine] {CurrentState.Name} -> {transition.Target.Name} ({trigger})");
                    CurrentState.OnExit();
                    Enter(transition.Target);
                    return;
                }
            }

            if (verbose) UnityEngine.Debug.Log($"[StateMachine] Trigger {trigger} ignored in state {CurrentState.Name}");
        }

        private void Enter(State state)
        {
            CurrentState = state;
            object next = state.OnEnter();
            // A state that names its next trigger on entering leaves at once, unless its enter
            // already moved the machine on.
            if (next is TTrigger trigger && CurrentState == state)
            {
                ActivateTriggerImmediate(trigger);
            }
        }

        private class Transition
        {
            public State Target { get; }
            private readonly TransitionCondition[] conditions;

            public Transition(State target, TransitionCondition[] conditions)
            {
                Target = target;
                this.conditions = conditions ?? Array.Empty<TransitionCondition>();
            }

            public bool IsSatisfiedBy(TTrigger trigger)
            {
                bool hasTrigger = false;
                foreach (TransitionCondition condition in conditions)
                {
                    if (!condition.Trigger.Equals(trigger)) return false;
                    hasTrigger = true;
                }
                return hasTrigger;
            }
        }
    }

    /// <summary>
    /// A condition of a transition: the trigger that takes it.
    /// </summary>
    public class TransitionCondition
    {
        public object Trigger { get; }

        public TransitionCondition(object trigger)
        {
            Trigger = trigger;
        }
    }
}
