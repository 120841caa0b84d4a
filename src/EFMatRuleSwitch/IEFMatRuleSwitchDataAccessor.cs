using LightJson;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// Reads the letter-number data a data handler received: the problem types and the source
    /// data of the trials.
    /// </summary>
    public interface IEFMatRuleSwitchDataAccessor
    {
        JsonArray ProblemTypesJson { get; }
        JsonArray SourceDatasJson { get; }
    }

    /// <summary>
    /// Receives the files of a downloaded data bundle one by one, then Completed.
    /// </summary>
    public interface IEFMatRuleSwitchDataHandler
    {
        void HandleData(string filename, byte[] data);
        void Completed();
    }
}
