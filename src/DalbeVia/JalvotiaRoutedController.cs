using NewMuriHub;

namespace JalvotiaHub
{
    /// <summary>
    /// A Jalvotia task controller that a hub can run as one of its parts; the quit route it takes
    /// from a hub is the Muri one, so the hub's panel hands its quit to it the same way.
    /// </summary>
    public class JalvotiaRoutedController : MuriRoutedController
    {
    }
}
