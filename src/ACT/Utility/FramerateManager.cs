using System.Collections.Generic;
using UnityEngine;

namespace ACT.Utility
{
    /// <summary>
    /// Counts the requests for VSync (smooth animation) by requester level; VSync is on while any
    /// request is held.
    /// </summary>
    public class FramerateManager
    {
        public enum RequestHierarchy
        {
            Queueing = 0,
            Animation,
            Task,
            MAX
        }

        public static FramerateManager instance { get; } = new FramerateManager();

        private readonly Dictionary<RequestHierarchy, int> requests = new Dictionary<RequestHierarchy, int>();

        public void RequestVSync(RequestHierarchy level)
        {
            requests[level] = (requests.TryGetValue(level, out int count) ? count : 0) + 1;
            Apply();
        }

        /// <summary>Releases one request of the level; releasing more than were requested is ignored.</summary>
        public void ReleaseVSync(RequestHierarchy level)
        {
            if (requests.TryGetValue(level, out int count) && count > 0)
            {
                requests[level] = count - 1;
            }

            Apply();
        }

        private void Apply()
        {
            int total = 0;
            foreach (int count in requests.Values)
            {
                total += count;
            }

            QualitySettings.vSyncCount = total > 0 ? 1 : 0;
        }
    }
}
