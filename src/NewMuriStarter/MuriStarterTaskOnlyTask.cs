namespace NewMuriStarter {
/// <summary>
/// The assessment run on its own, without practice or remedial blocks.
/// </summary>
public class MuriStarterTaskOnlyTask : MuriStarterTask {
}
}
