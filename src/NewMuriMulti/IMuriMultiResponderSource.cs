namespace NewMuriMulti
{
    /// <summary>
    /// A response view that records the trial's answer and its times, read by the responder when
    /// it builds its output.
    /// </summary>
    public interface IMuriMultiResponderSource
    {
        double GetResponseTime();
        double GetResponseStartTime();
        double GetFirstResponseTime();
        double GetProbeResponseStartTime();
        /// <summary>1-based index of the chosen button.</summary>
        int GetFirstResponse();
    }
}
