/*
 * Base types for the gamified task settings. A gamified group names the game scene to load and
 * whether to unload it when finished. An option collection holds a list of options and can look
 * one up by type.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class CommonGamifiedPropertyGroup : CommonPropertyGroup, IGamifiedPropertyGroup
{
    public abstract string GameSceneName { get; }
    public virtual bool UnloadGameSceneOnFinish { get; set; } = true;
}

[PropertyGroupTitle("Gamified Option")]
public class GamifiedOptionBase : CommonPropertyGroup
{
    [PropertyGroupItemTitle]
    public string ItemTitle { get; set; }
}

[PropertyGroupTitle("Options Collection")]
[PropertyChoiceTitle("Default")]
public abstract class GameOptionCollectionBase : CommonPropertyGroup
{
    public abstract List<GamifiedOptionBase> GamifiedOptions { get; set; }

    /// <summary>
    /// Gives the first option of type T in list order, or null if there is none.
    /// </summary>
    public T GetFirstOfType<T>() where T : GamifiedOptionBase
    {
        return GamifiedOptions.OfType<T>().FirstOrDefault();
    }
}
