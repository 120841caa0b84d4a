/*
 * Uses the squared task view elements unchanged under a VelveTor type.
 */
using JALVOTIA;

namespace NewVelveTor
{
	public class VelveTorTaskViewElements : SquaredTaskViewElements
    {
    }
}
