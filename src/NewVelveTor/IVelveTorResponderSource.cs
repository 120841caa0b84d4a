namespace NewVelveTor
{
	/// <summary>
	/// A response view that keeps the epoch times of its last response and of the moment it began
	/// to wait for one; the responder reads them into its output.
	/// </summary>
	public interface IVelveTorResponderSource
	{
		double GetResponseTime();
		double GetResponseStartTime();
	}
}
