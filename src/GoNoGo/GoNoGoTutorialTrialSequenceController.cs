/*
 * Builds the sequences of a GoNoGo tutorial trial as many small, separately named pieces instead
 * of one linked flow. Each sequence does one action on the stimulus or the response view: show or
 * hide, enable or disable responding, pause and unpause parts, move in a direction, show or hide
 * controls, submit a forced correct response, or end the trial. The output is built the same way
 * as in GoNoGoTrialSequenceController, from the response view's responses and the shared response
 * step.
 */
using System;
using System.Collections.Generic;
using CoreSequence;

namespace GoNoGo
{
    public class GoNoGoTutorialTrialSequenceController : GeneralTutorialSequenceController
    {
        /// <summary>
        /// Shared by the enable and submit sequences and by ConstructOutput, so all of them see the
        /// same result.
        /// </summary>
        private GetResponseStep<int> getResponseStep;

        /// <summary>
        /// Passes the context id straight to the base controller.
        /// </summary>
        public GoNoGoTutorialTrialSequenceController(Guid contextId) : base(contextId)
        {
        }
        
        protected override List<ITrialSequence> BuildSequences()
        {
            var endStep = new EmptyStep();

            // Same arguments as in the non-tutorial controller except the last, which is true
            // here.
            getResponseStep = new GetResponseStep<int>(
                ID: "Response", -1, false, 0, true);

            // Stimulus Mgmt Sequences
            SimpleSequence showStimSeq = new SimpleSequence("showStim")
                .AddEventHandler(stimulusView)
                .AddShow("Stim");

            SimpleSequence hideStimSeq = new SimpleSequence("hideStim")
                .AddEventHandler(stimulusView)
                .AddHide("Stim");

            // Response Mgmt Sequences
            SimpleSequence enableResponseSeq = new SimpleSequence("showResponse")
                .AddEventHandler(responseView)
                .AddShow("")
                .AddStep(getResponseStep);

            // This sequence has the ID "hideResponse" and hides the response view under an empty
            // name. Its counterpart enableResponseSeq, with the ID "showResponse", shows it and
            // then starts the response step.
            SimpleSequence disableResponseSeq = new SimpleSequence("hideResponse")
                .AddEventHandler(responseView)
                .AddHide("");

            // Its ID is "submitResponse". It raises OverrideResult and submitStim on the response
            // view, then replaces the shared response step's result with OverrideResult(true, 0)
            // before EndStep, so ConstructOutput reads the replaced result.
            SimpleSequence correctResponseSeq = new SimpleSequence("submitResponse")
                .AddEventHandler(responseView)
                .AddEvent("OverrideResult")
                .AddEvent("submitStim")
                .AddStep(new GeneralSequenceStep(() =>
                {
                    getResponseStep.OverrideResult(true, 0);
                }))
                .AddStep(new EndStep());

            // The pause, move, controls and obstacle sequences each raise one event on the
            // response view and have no other step.
            SimpleSequence pauseSeq = new SimpleSequence("pause")
                .AddEventHandler(responseView)
                .AddEvent("pause");

            SimpleSequence unPauseSeq = new SimpleSequence("unpause")
                .AddEventHandler(responseView)
                .AddEvent("unpause");

            SimpleSequence moveUpSeq = new SimpleSequence("moveUp")
                .AddEventHandler(responseView)
                .AddEvent("MoveUp");

            SimpleSequence moveDownSeq = new SimpleSequence("moveDown")
                .AddEventHandler(responseView)
                .AddEvent("MoveDown");

            SimpleSequence moveLeftSeq = new SimpleSequence("moveLeft")
                .AddEventHandler(responseView)
                .AddEvent("MoveLeft");

            SimpleSequence moveRightSeq = new SimpleSequence("moveRight")
                .AddEventHandler(responseView)
                .AddEvent("MoveRight");
            
            SimpleSequence showControlsSeq = new SimpleSequence("showControls")
                .AddEventHandler(responseView)
                .AddEvent("showControls");
            
            SimpleSequence hideControlsSeq = new SimpleSequence("hideControls")
                .AddEventHandler(responseView)
                .AddEvent("hideControls");

	        SimpleSequence pauseObstacleSeq = new SimpleSequence("pauseObstacle")
                .AddEventHandler(responseView)
                .AddEvent("pauseObstacle");

            SimpleSequence unpauseObstacleSeq = new SimpleSequence("unpauseObstacle")
                .AddEventHandler(responseView)
                .AddEvent("unpauseObstacle");

            // Collectible pause events go to the stimulus view, unlike the obstacle ones.
            SimpleSequence pauseCollectibleSeq = new SimpleSequence("pauseCollectible")
                .AddEventHandler(stimulusView)
                .AddEvent("pauseCollectible");

            SimpleSequence unpauseCollectibleSeq = new SimpleSequence("unpauseCollectible")
                .AddEventHandler(stimulusView)
                .AddEvent("unpauseCollectible");
            
            // These show or hide "Response" on the response view, a different name from the empty
            // one used by the enable and disable sequences.
            SimpleSequence hideTutStimSeq = new SimpleSequence("hideTutStim")
                .AddEventHandler(responseView)
                .AddHide("Response");

            SimpleSequence showTutStimSeq = new SimpleSequence("showTutStim")
                .AddEventHandler(responseView)
                .AddShow("Response");
            
            // Besides submitResponse, the only sequence here that ends: it raises endTrial, then
            // AddEnd.
            SimpleSequence endTrialSeq = new SimpleSequence("endTrial")
                .AddEventHandler(responseView)
                .AddEvent("endTrial")
                .AddEnd();

            // Contains all 20 sequences built above.
            return new List<ITrialSequence>
            {
                showStimSeq,
                hideStimSeq,
                enableResponseSeq,
                correctResponseSeq,
                disableResponseSeq,
                pauseSeq,
                unPauseSeq,
                moveUpSeq,
                moveDownSeq,
                moveLeftSeq,
                moveRightSeq,
                showControlsSeq,
                hideControlsSeq,
                pauseObstacleSeq,
                unpauseObstacleSeq,
                pauseCollectibleSeq,
                unpauseCollectibleSeq,
                hideTutStimSeq,
                showTutStimSeq,
                endTrialSeq
            };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            // Same as in the main controller; if submitResponse ran, the result carries its
            // override.
            GoNoGoCollectibleResponse collectibleResponse = ((IGoNoGoResponseSource)responseView).GetCollectibleResponse();
            GoNoGoNavResponse navResponse = ((IGoNoGoResponseSource)responseView).GetNavResponse();            

            // Update the information about that task's results
            var result = getResponseStep.GetResult();
            return new GoNoGoTrialSequenceOutput
            {
                CollectibleResponse = collectibleResponse,
                NavResponse = navResponse,
                StartTime = result.StartTime,
                ResponseTime = result.ResponseTime
            };
        }
    }
}
