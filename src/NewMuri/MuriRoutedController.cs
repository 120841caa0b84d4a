using System;
using JALVOTIA.Core;

namespace NewMuriHub
{
    /// <summary>
    /// A Muri task controller that a hub can run as one of its parts. While a hub has routed it
    /// (given it a quit route), quitting goes back to the hub instead of aborting the battery.
    /// </summary>
    public class MuriRoutedController : CoreTaskController
    {
        public Action<MuriRoutedController> QuitRoute { get; set; }

        public bool IsRouted()
        {
            return QuitRoute != null;
        }

        public void HandleQuit()
        {
            QuitRoute?.Invoke(this);
        }
    }
}
