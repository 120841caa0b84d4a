using JALVOTIA;

namespace VelveTor
{
	public class VelveTorTaskViewElements : SquaredTaskViewElements
    {
    }
}
