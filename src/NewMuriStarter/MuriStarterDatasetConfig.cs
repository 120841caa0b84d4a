/*
 * Wraps the task config so datasets can read the difficulty algorithm and item selector from it.
 */
namespace NewMuriStarter {
public class MuriStarterDatasetConfig {

    public MuriStarterTaskConfig TaskConfig { get; set; }

}
}
