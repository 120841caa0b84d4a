/*
 * Gamified variant of the voice task, made by swapping parts of the plain one. The builder
 * subclass replaces the responder and both views, and the tasks subclass uses that builder for the
 * assessment task. The responder reads its timing straight from the gamified response view. Data
 * source and practice task creation stay with VoiceTaskTasks.
 */
using TaskPattern;
using TaskPattern.Algorithm.AdaptiveScan;

namespace VoiceTask
{
    // Inherit the Voice Task builder
    public class GamifiedVoiceTaskBaseTaskBuilder : VoiceTaskBaseTaskBuilder
    {
        protected override GeneralTaskResponder UseResponder()
        {
            return new VoiceGamifiedTaskResponder();
        }
        protected override GeneralTaskView UseStimulusView()
        {
            return new TaskStimulusViewAdapter();
        }
        protected override GeneralTaskResponseView UseResponseView()
        {
            return new GamifiedVoiceTaskResponseViewAdapter();
        }
    }
    
    // Inherit the Voice Task 
    public class GamifiedVoiceTaskTasks : VoiceTaskTasks
    {
        protected override void CreateAssessmentTask()
        {
            this.Tasks.Add(new GamifiedVoiceTaskBaseTaskBuilder()
            {
                DataSource = DataSource,
                TaskConfig = EFMat.EFMatCloneUtil.ShallowClone(_TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = _TaskConfig.BuilderConfig
            }.BuildTask());
        }
    }
    
    // Inherit the Voice Task Responder
    public class VoiceGamifiedTaskResponder : VoiceTaskResponder
    {
        /// <summary>
        /// The responder never raises a timeout itself; ConstructOutput infers one from the
        /// response time instead.
        /// </summary>
        protected override bool CanTimeout(){
            return false;  
        }
        
        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            // The sender must be a GamifiedVoiceTaskResponseViewAdapter, which the gamified
            // builder supplies; any other view makes these casts throw.
            var responseTime = ((GamifiedVoiceTaskResponseViewAdapter)sender).ResponseTime;
            
            var output = (GeneralTaskResponderOutput)base.ConstructOutput(sender);
            output.startTimeEpoch = ((GamifiedVoiceTaskResponseViewAdapter)sender).StimPresentTime; 
            output.responseTimeEpoch = responseTime;
            // A negative response time marks a timeout, e.g. -1 gives timedOut true while 1250
            // gives false.
            output.timedOut = responseTime < 0;
            return output;
        }
    }
}
