using System.Collections.Generic;
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;

namespace Stimuli
{
    /// <summary>
    /// One stage of a battery: a property group that loads from the battery's JSON by its
    /// PropertyChoiceTitle key and that the BatteryManager hands to the panel or runner of its type.
    /// </summary>
    public abstract class BatteryStageInfo : CommonPropertyGroup
    {
        /// <summary>
        /// The stage type shown in the battery editor.
        /// </summary>
        public abstract string DisplayStageTypeText { get; }

        /// <summary>
        /// The line shown for this stage in a battery's list.
        /// </summary>
        public abstract string DisplayText { get; }

        public abstract string DisplayName { get; }

        public virtual bool IsTestable => false;

        public virtual bool IsVisualizable => false;

        public virtual bool UsesStandardEditor => true;

        /// <summary>
        /// The stage's JSON, as the battery file holds it (for logs and panels).
        /// </summary>
        public JsonObject Serialize() => PropertyGroupExtensions.Serialize(this);

        /// <summary>
        /// Collects the script variables the stage reads and writes.
        /// </summary>
        public virtual void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            this.ExtractVariables(rectifier);
        }

        public virtual bool CurrentValuesValid() => true;

        /// <summary>
        /// False makes the BatteryManager skip the stage.
        /// </summary>
        public virtual bool GetShouldRun(GlobalRuntimeContext globalContext) => true;

        /// <summary>
        /// 0 means the stage sets no target frame rate.
        /// </summary>
        public virtual int GetTargetFrameRate() => 0;

        public virtual bool IsVSyncRequired() => false;

        /// <summary>
        /// Adds the downloadable modules the stage needs to run.
        /// </summary>
        public virtual void PopulateModuleTypes(ICollection<ModuleType> moduleTypes) { }
    }

    /// <summary>
    /// A property group a battery carries to configure the texts of one kind of stage.
    /// BatteryManager.GetConfiguration finds it by type while the battery runs.
    /// </summary>
    public interface IBatteryStageConfiguration : IPropertyGroup
    {
        string BatteryStageName { get; }
    }
}
