using System.Collections.Generic;
using SimpleStimulusResponse.Task.AssetSource.Resources;

namespace SimpleStimulusResponse.Task.AssetSource.AssetSet
{
    /// <summary>
    /// A task version's resources by presentation type ("word", "image", "audio", "video") and id,
    /// as the trials json names them.
    /// </summary>
    public class SimpleStimulusResponseAssetSet
    {
        private readonly Dictionary<string, Dictionary<string, ISimpleStimulusResponseResource>> _resources =
            new Dictionary<string, Dictionary<string, ISimpleStimulusResponseResource>>();

        public SimpleStimulusResponseAssetSet Add(string type, ISimpleStimulusResponseResource resource)
        {
            if (!_resources.TryGetValue(type, out var byId))
            {
                byId = new Dictionary<string, ISimpleStimulusResponseResource>();
                _resources.Add(type, byId);
            }

            byId[resource.Id] = resource;
            return this;
        }

        /// <summary>
        /// Null when the set has no resource of that type under that id.
        /// </summary>
        public ISimpleStimulusResponseResource Get(string type, string id)
        {
            if (type == null || id == null) { return null; }
            if (!_resources.TryGetValue(type, out var byId)) { return null; }
            return byId.TryGetValue(id, out var resource) ? resource : null;
        }
    }
}
