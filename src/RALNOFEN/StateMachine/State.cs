using System;

namespace RALNOFEN.StateMachine
{
    /// <summary>
    /// A state of a StateMachine, known by its name.
    /// </summary>
    public abstract class State
    {
        public string Name { get; }

        protected State(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Runs on entering; returns the trigger to activate at once, or null.
        /// </summary>
        protected internal abstract object OnEnter();

        protected internal virtual void OnExit() { }

        protected internal virtual void OnUpdate() { }

        public override string ToString() => Name;
    }

    /// <summary>
    /// A state whose enter and exit are the given actions (either may be null).
    /// </summary>
    public class LambdaState : State
    {
        private readonly Action enter;
        private readonly Action exit;

        public LambdaState(string name, Action enter, Action exit = null) : base(name)
        {
            this.enter = enter;
            this.exit = exit;
        }

        protected internal override object OnEnter()
        {
            enter?.Invoke();
            return null;
        }

        protected internal override void OnExit() => exit?.Invoke();
    }

    /// <summary>
    /// A lambda state that also runs an action on each update of the machine.
    /// </summary>
    public class UpdatingLambdaState : LambdaState
    {
        private readonly Action update;

        public UpdatingLambdaState(string name, Action enter, Action exit, Action update) : base(name, enter, exit)
        {
            this.update = update;
        }

        protected internal override void OnUpdate() => update?.Invoke();
    }

    /// <summary>
    /// A state whose enter returns the trigger the machine activates next (null: stay).
    /// </summary>
    public class TriggeringLambdaState<TTrigger> : State where TTrigger : struct, Enum
    {
        private readonly Func<TTrigger?> enter;
        private readonly Action exit;

        public TriggeringLambdaState(string name, Func<TTrigger?> enter, Action exit = null) : base(name)
        {
            this.enter = enter;
            this.exit = exit;
        }

        protected internal override object OnEnter() => enter?.Invoke();

        protected internal override void OnExit() => exit?.Invoke();
    }
}
