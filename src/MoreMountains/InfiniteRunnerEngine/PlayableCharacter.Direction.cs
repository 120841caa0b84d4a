using DirectionTask.Input;

namespace MoreMountains.InfiniteRunnerEngine
{
	public partial class PlayableCharacter
	{
		/// <summary>Which lanes the character may take; the base character takes any.</summary>
		public virtual void ApplyConfiguration(DirectionMode direction)
		{
		}
	}
}
