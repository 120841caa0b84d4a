/*
 * Keeps one shared static registry of resources keyed by id, and creates a resource for an id only
 * when that id is not yet present.
 */
using System.Collections.Generic;

namespace CoreResources
{
    public class CoreResourcesProvider
	{
        public static Dictionary<string, CoreResource> Resources = new Dictionary<string, CoreResource>();

        public static void AddTaskResource(string taskResourceId, bool forceSet)
        {
            // A duplicate id returns early, so the first resource registered under an id stays.
            if (Resources.ContainsKey(taskResourceId))
            {
                return;
            }
            
            Resources.Add(taskResourceId, new CoreResource(taskResourceId));
        }
    }
}
