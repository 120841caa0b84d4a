/*
 * Stage settings for the direction task when it runs as a game. It adds a settable group of
 * gamification properties, reports its task type as GamifiedDirectionTask through the explicit
 * interface method, and requires VSync.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using DirectionTask;
using DirectionTask.Input;
using Stimuli;
using UnityEngine;
using UI.Popup;

[PropertyChoiceTitle("Direction Gamified Task", "DirectionGamifiedTask")]
[PropertyChoiceInfo("Direction Gamified Task")]
[StringFieldDisplay("StageLabel", "Stage Label", "Direction Gamified Task")]
[BoolDisplay("UseTimeOut", "Stop at trials", true)]
public class DirectionGamifiedTaskStageInfo : DirectionTaskStageInfo, IGamifiedTaskStageInfo, ITaskConfiguration
{

    /// <summary>
    /// The attribute offers RunnerGamifiedPropertyGroup as a choice for this property.
    /// </summary>
    [PropertyGroupTitle("Gamification", "Gamification")]
    [AppendSelection(typeof(RunnerGamifiedPropertyGroup))]
    public IGamifiedPropertyGroup GamifiedProperties { get; set; }

    TaskType ITaskConfiguration.GetTaskType() => TaskType.GamifiedDirectionTask;

    public override bool IsVSyncRequired() => true;
}
