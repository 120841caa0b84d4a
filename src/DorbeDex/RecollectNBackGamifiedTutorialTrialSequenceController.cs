/*
 * Tutorial trial controller that replaces the base sequence list with six named sequences.
 * setupResponse adds a GetResponseStep that collects an int response; pause, unpause and jump send
 * those events to responseView; endTrial ends the trial and endTask aborts with a tutorial-ended
 * message. getResponseStep and responseView come from the base controller, and the new step is
 * stored in that inherited field.
 */
using System;
using System.Collections.Generic;
using CoreNBack;
using CoreSequence;

namespace DorbeDex
{
    public class RecollectNBackGamifiedTutorialTrialSequenceController : CoreNBackTutorialSequenceController
    {
        public RecollectNBackGamifiedTutorialTrialSequenceController(Guid contextId) : base(contextId)
        {
        }

        protected override List<ITrialSequence> BuildSequences()
        {
            getResponseStep = new GetResponseStep<int>( "Response", -1, false, 0, false);
        
            SimpleSequence setupResponseSequence = new SimpleSequence( "setupResponse").
                AddEventHandler( responseView).
                AddStep( getResponseStep);
        
            SimpleSequence pauseSequence = new SimpleSequence( "pause").
                AddEventHandler( responseView).
                AddEvent("pause");
            
            SimpleSequence unpauseSequence = new SimpleSequence( "unpause").
                AddEventHandler( responseView).
                AddEvent("unpause");
            
            SimpleSequence jumpSequence = new SimpleSequence( "jump").
                AddEventHandler( responseView).
                AddEvent("jump");
        
            SimpleSequence shutdownSequence = new SimpleSequence( "endTrial").
                AddEnd();
        
            SimpleSequence abortSequence = new SimpleSequence( "endTask").
                AddAbort( "Tutorial Ended.");
        
            return new List<ITrialSequence>{ setupResponseSequence, pauseSequence, unpauseSequence, jumpSequence, shutdownSequence, abortSequence };
        }
    }
}
