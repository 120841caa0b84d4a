namespace Algorithm.Probe.DataModel
{
    /// <summary>
    /// The data model of probe stimulus/response tasks; the views import it statically and use
    /// nothing from it yet.
    /// </summary>
    public static class ProbeStimulusResponseModel
    {
    }
}
