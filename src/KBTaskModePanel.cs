using KnowledgeBuilder;
using RALNOFEN.UI.Panels;
using Stimuli;
using UnityEngine;

/// <summary>
/// Panel of the Knowledge Builders quiz: its stage starts the quiz's controller on the scene's
/// view elements. The done screen's button moves the battery on.
/// </summary>
public class KBTaskModePanel : ModePanel
{
    [SerializeField] protected KnowledgeBuilderControllerViewElements controllerViewElements;

    protected KnowledgeBuilderController _controller;

    public void BeginTask(KBStageInfo stageInfo)
    {
        _controller = new KnowledgeBuilderController { viewElements = controllerViewElements };
        _controller.Begin(stageInfo);
    }

    public override void FocusAcquired()
    {
    }

    public override void FocusLost()
    {
        _controller?.End();
        _controller = null;
    }
}
