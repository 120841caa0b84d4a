namespace JALVOTIA
{
    /// <summary>
    /// A component that restyles itself when its style set changes.
    /// </summary>
    public interface IJalvotiaStyleObserver
    {
        void OnStyleChanged(JalvotiaStylesSet styleSet);
    }
}
