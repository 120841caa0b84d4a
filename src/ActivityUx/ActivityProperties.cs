/*
 * Empty default IActivityProperties implementation with no data of its own.
 */
namespace ActivityUx 
{
    public class ActivityProperties : IActivityProperties
    {
    }
}
