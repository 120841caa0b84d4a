namespace CoreTutorial
{
    /// <summary>
    /// Writabme section components now require this interface which currently requires a single method: Play().
    /// </summary>
    public interface ITutorialComponent
    {
        public void Play();

        /// <summary>
        /// Default no-op, so implementers override it only for the actions they handle.
        /// </summary>
        public void  DoAction(string actionName) { }
    }
}
