using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shares objects (skins, notification centres, tutorial coordinators) between the parts of one
/// running battery. Each battery run has a context id; stage types and game scenes are mapped to
/// it, and resources are stored per context under a key. A resource in the global context is
/// found from every context.
/// </summary>
public static class GlobalServiceProvider
{
    private static readonly Guid GlobalContext = Guid.Empty;

    private static readonly Dictionary<Type, Guid> stageContexts = new Dictionary<Type, Guid>();
    private static readonly Dictionary<string, Guid> sceneContexts = new Dictionary<string, Guid>();
    private static readonly Dictionary<(Guid, string), object> resources = new Dictionary<(Guid, string), object>();

    /// <summary>
    /// The context of the battery that is running now, default when none is.
    /// </summary>
    public static Guid CurrentContextId { get; private set; }

    /// <summary>
    /// Called by the BatteryManager when a battery starts: a new context for its stages.
    /// </summary>
    public static Guid BeginContext()
    {
        CurrentContextId = Guid.NewGuid();
        return CurrentContextId;
    }

    /// <summary>
    /// Called by the BatteryManager when a battery ends: its mappings and resources are dropped.
    /// </summary>
    public static void EndContext(Guid contextId)
    {
        foreach (var key in new List<Type>(stageContexts.Keys))
            if (stageContexts[key] == contextId) stageContexts.Remove(key);
        foreach (var key in new List<string>(sceneContexts.Keys))
            if (sceneContexts[key] == contextId) sceneContexts.Remove(key);
        foreach (var key in new List<(Guid, string)>(resources.Keys))
            if (key.Item1 == contextId) resources.Remove(key);
        if (CurrentContextId == contextId) CurrentContextId = default;
    }

    public static void MapStageToContext(Type stageType, Guid contextId) => stageContexts[stageType] = contextId;

    public static Guid GetContextId<T>() => GetContextId(typeof(T));

    /// <summary>
    /// The context of the running stage of this type (or of a subclass of it), default if none.
    /// </summary>
    public static Guid GetContextId(Type stageType)
    {
        if (stageType == null) return default;
        foreach (var pair in stageContexts)
        {
            if (stageType.IsAssignableFrom(pair.Key)) return pair.Value;
        }
        return default;
    }

    /// <summary>
    /// The context of the scene the component is in when that scene is mapped, else the running
    /// battery's context.
    /// </summary>
    public static Guid GetContextId(Component component)
    {
        if (component != null && sceneContexts.TryGetValue(component.gameObject.scene.name ?? "", out var id))
        {
            return id;
        }
        return CurrentContextId;
    }

    public static void MapSceneToContext(string sceneName, Guid contextId) => sceneContexts[sceneName] = contextId;

    public static void ClearContextMapping(string sceneName) => sceneContexts.Remove(sceneName);

    public static void AddResourceToContext<T>(Guid contextId, string key, T resource) => resources[(contextId, key)] = resource;

    /// <summary>
    /// For the few resources every battery shares, such as a skin set globally.
    /// </summary>
    public static void SpecialUseCasesOnly_AddResourceToGlobalContext<T>(string key, T resource) => resources[(GlobalContext, key)] = resource;

    public static bool TryGetResourceFromContext<T>(Guid contextId, string key, out T resource)
    {
        if ((resources.TryGetValue((contextId, key), out var value) || resources.TryGetValue((GlobalContext, key), out value))
            && value is T typed)
        {
            resource = typed;
            return true;
        }
        resource = default;
        return false;
    }
}
