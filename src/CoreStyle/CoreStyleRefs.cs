using UnityEngine;

namespace CoreStyle
{
    /// <summary>
    /// A styled node that takes its look from the style set: Selector is the key it is looked up
    /// by, RefType names which of the set's dictionaries that is. StyledRoot.ApplyStyle calls
    /// ApplyStyle on every one in its subtree.
    /// </summary>
    public interface ICoreStyledRef : ICoreStyled
    {
        string Selector { get; set; }
        string RefType { get; }
        void ApplyStyle(CoreStyleSet styleSet, string selector = null);
    }

    /// <summary>
    /// Marks a node that is an instance of a named prefab, so its subtree is written as that
    /// prefab's name rather than component by component.
    /// </summary>
    public interface ICoreStylePrefabRef
    {
        string PrefabName { get; set; }
    }

    /// <summary>
    /// Where a styled hierarchy gets its styles from (a StyledRoot and its resource set).
    /// </summary>
    public interface ICoreStyleSource
    {
    }

    /// <summary>
    /// A keyed store of one kind of resource (images, clips, prefabs, texts). A miss gives null.
    /// </summary>
    public interface ICoreResourceProvider
    {
        object GetResource(string id);
    }

    /// <summary>
    /// The style and prefab references of one component, as the serializer writes them and the
    /// component data copies them. A struct, so default(ComponentInfo) is a blank info with no
    /// refs.
    /// </summary>
    [System.Serializable]
    public struct ComponentInfo
    {
        // The refs are live objects: like Unity, JSON keeps only their ids and names.
        [System.NonSerialized] public ICoreStyledRef styleRef;
        public string styleRefId;

        [System.NonSerialized] public ICoreStylePrefabRef prefabRef;
        public string prefabRefId;
        public string prefabName;
    }
}
