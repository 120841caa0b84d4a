// Stand-in: empty declarations of outside packages' namespaces that src files only import.
namespace MoreMountains.Feedbacks { internal static class NamespaceMarker { } }
namespace Unity.Entities { internal static class NamespaceMarker { } }
namespace Michsky.MUIP { internal static class NamespaceMarker { } }
namespace LeanGUIShapes { internal static class NamespaceMarker { } }
namespace UnityEngine.Video { internal static class NamespaceMarker { } }
namespace UnityEngine.UI.Extensions { internal static class NamespaceMarker { } }
namespace UnityEngine.InputSystem.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
namespace UnityEngine.Profiling { internal static class NamespaceMarker { } }
namespace Unity.Profiling { internal static class NamespaceMarker { } }
namespace UnityEngine.Playables { internal static class NamespaceMarker { } }
namespace UnityEngine.Animations { internal static class NamespaceMarker { } }
namespace UnityEngine.UIElements { internal static class NamespaceMarker { } }
namespace UnityEngine.Device { internal static class NamespaceMarker { } }
namespace Unity.Burst.Intrinsics { internal static class NamespaceMarker { } }
namespace Unity.Mathematics { internal static class NamespaceMarker { } }
namespace DG.Tweening.Plugins.Core { internal static class NamespaceMarker { } }
namespace UnityEngine.Assertions { internal static class NamespaceMarker { } }
namespace Tobii.Research { internal static class NamespaceMarker { } }
namespace Coffee.UIExtensions { internal static class NamespaceMarker { } }
namespace MoreMountains.NiceVibrations { internal static class NamespaceMarker { } }
namespace MoreMountains.Tools { internal static class NamespaceMarker { } }
namespace TigerForge { internal static class NamespaceMarker { } }
namespace RawInput { internal static class NamespaceMarker { } }
namespace LeTai.Asset.TranslucentImage { }
