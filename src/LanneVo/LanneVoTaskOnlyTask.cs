namespace NewLanneVo
{
	/// <summary>
	/// The assessment run alone, without tutorial or practice before it.
	/// </summary>
	public class LanneVoTaskOnlyTask : LanneVoTask
	{
	}
}
