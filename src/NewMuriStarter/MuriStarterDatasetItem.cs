/*
 * One trial's stimulus, two choices and correct choice number. The display and timeout durations
 * are overwritten by the data source for generated sets.
 */
namespace NewMuriStarter {
public class MuriStarterDatasetItem {
    public string stimulus;
    public string choiceA;
    public string choiceB;
    public int correctResponse;
    public float stimDuration = 2f;
    public float responseTimoutTime = 8f;
}
}
