/*
 * Tutorial variant of the assessment builder: same BaseBuilder and views, but with the "tutorial"
 * dataset, which also sets the algorithm's stimulus count, a tutorial trial sequence controller,
 * and no intro at all.
 */
using Stimuli;
using TaskPattern;
using CoreSequence;

namespace EFMatFluency
{
public class EFMatFluencyNewTutorialTaskBuilder : EFMatFluencyAssessmentTaskBuilder
{

// Override to configure Task Construction
protected override GeneralTrialSequenceController UseTrialSequenceController()
{
    return new EFMatFluencyTutorialTrialSequenceController(
        GlobalServiceProvider.GetContextId<EFMatFluencyTaskStageInfo>());
}


protected override EFMatFluencyDataset UseDataset(EFMatFluencyDataSource dataSource)
{
    return dataSource.DatasetWithKey("tutorial");
}

protected override ITaskActivity UseTaskIntro()
{
    return null;
}

protected override ITaskActivityConfig UseTaskIntroConfig()
{
    return null;
}

protected override TaskPattern.ITaskView UseTaskIntroView() {
    return null;
}


protected override ITaskViewElements UseTaskIntroViewElements()
{
    return null;
}

}

}
