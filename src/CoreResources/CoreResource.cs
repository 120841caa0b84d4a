/*
 * Holds a resource id that is set once, by the constructor, and read afterwards.
 */
namespace CoreResources
{
    public class CoreResource
    {
        public string ResourceId { get; private set; }

        public CoreResource(string resourceId)
        {
            ResourceId = resourceId;
        }
    }
}
