namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// Add this class to an object and it'll be considered as a starting position
	/// </summary>
	public class StartingPosition : UnityEngine.MonoBehaviour
	{

	}
}
