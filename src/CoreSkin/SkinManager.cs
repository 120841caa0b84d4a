/*
 * Per-battery or global skin service. The constructor registers the manager under the key "skin",
 * loads the legacy SkinDefinition for the stage's skin type from Resources, and picks the newer
 * ISkin by the stage's SkinID. SkinWithKey gives access to other skins from the same provider.
 */
using System;
using System.Collections.Generic;
using CoreProvider;
using Stimuli;
using UnityEngine;

namespace CoreSkin
{
    public class SkinManager : ICoreProvider
    {
        public enum LegacySkinID
        {
            Default = 0, 
            ADHD = 1
        }
        
        /// <summary>
        /// Maps each legacy id to a Resources path; the indexer lookup throws for any id missing
        /// here, and Resources.Load returns null if no asset sits at the path.
        /// </summary>
        private readonly Dictionary<LegacySkinID, string> resourcesPaths = new Dictionary<LegacySkinID, string>
        {
            {LegacySkinID.ADHD, "Skinning/AdhdSkin"},
            {LegacySkinID.Default, "Skinning/DefaultSkin"}
        };
        public SkinDefinition Skin { get; private set; }
        public ISkin NewSkin
        {
            get; 
            private set;
        }

        private ISkinProvider SkinProvider;
        
        public ISkin SkinWithKey(string key)
        {
            return SkinProvider.SkinWithKey(key);
        }

        public SkinManager(ConfigureSkinStageInfo stageInfo, Guid batteryContextId)
        {
            if (stageInfo.SetGlobally)
            {
                GlobalServiceProvider.SpecialUseCasesOnly_AddResourceToGlobalContext<SkinManager>("skin", this);
            }
            else
            {
                GlobalServiceProvider.AddResourceToContext<SkinManager>(batteryContextId, "skin", this);
            }
            Skin = Resources.Load<SkinDefinition>(resourcesPaths[stageInfo.SkinType]);
            SkinProvider = new ISkinProvider();
            NewSkin = SkinProvider.SkinWithKey(stageInfo.SkinID);
        }
    }
}
