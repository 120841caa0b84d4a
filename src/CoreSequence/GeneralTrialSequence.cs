/*
 * Runs one trial as a set of sequences played in parallel and hands a result to a callback. Build
 * stores the trial config and the two views, then replaces the sequence list with what
 * BuildSequences returns, so Build must come before Run. Run starts all sequences together and
 * cancels them all as soon as one finishes having reached its end step. It then folds their abort
 * requests into its own AbortRequest and passes the result of ConstructOutput to the done
 * callback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TaskPattern;
using UnityEngine;

namespace CoreSequence
{
    
    public class GeneralTrialSequenceController : ITrialSequenceController, ITaskAbortRequestSource
    {
        protected ITaskTrialConfig trialConfig;
        protected ISequenceEventHandler stimulusView;
        protected ISequenceEventHandler responseView;
        
        /// <summary>
        /// Reset to default at the start of each Run and set only from the sequences' own requests,
        /// so it reflects the most recent run.
        /// </summary>
        public AbortRequest AbortRequest { get; private set; }
        
        List<ITrialSequence> sequences = new List<ITrialSequence>();
        
        /// <summary>
        /// Clearing first means a second Build drops the previous sequences instead of adding to
        /// them.
        /// </summary>
        public virtual void Build(ITrialSequenceControllerConfig config)
        {
            trialConfig = config.TrialConfig;
            stimulusView = config.StimulusView;
            responseView = config.ResponseView;
            
            sequences.Clear();
            sequences.AddRange(BuildSequences());
        }
        
        protected virtual List<ITrialSequence> BuildSequences()
        {
            return null;
        }
        
        public async void Run(System.Action<ITrialSequenceOutput> done)
        {
            if (sequences == null)
            {
                Debug.LogError("Trying to run sequence but the sequence is null!");
                done.Invoke(null);
                return;
            }
            
            AbortRequest = default(AbortRequest);
            
            await RunAllSequences(sequences);
            
            // Evaluate Abort Request
            foreach (var seq in sequences)
            {
                // Scans in list order: a later non-None request replaces an earlier one, but an
                // Immediately request ends the scan, so it wins over anything after it.
                if (seq is ITaskAbortRequestSource requestSource && 
                    requestSource.AbortRequest.requestType != AbortRequestType.None)
                {
                    
                    AbortRequest = requestSource.AbortRequest;
                    
                    // Stop evaluating other Abort Requests if we have a higher-level "Immediate" request
                    if (AbortRequest.requestType == AbortRequestType.Immediately)
                    {
                        break;
                    }
                }
            }

            var trialResult = ConstructOutput();
            
            done.Invoke(trialResult);
        }

        protected virtual async Task RunAllSequences(List<ITrialSequence> sequences)
        {
            // Sequences run concurrently, and this completes only after every one of them has
            // completed.
            await Task.WhenAll(sequences.Select(RunSingleSequence));
        }
        
        protected async Task RunSingleSequence(ITrialSequence sequence)
        {
            await sequence.RunSequenceAsync(default(CancellationToken));
            
            // A sequence that ends on its end step cancels all sequences, itself included, so one
            // finished sequence can stop the others.
            if(sequence.EndStepEncountered)
                CancelAllSequences();

        }
        
        
        protected virtual ITrialSequenceOutput ConstructOutput()
        {
            var outCollection = new GeneralTrialSequenceOutput();
            return outCollection;
        }
        
        public void CancelAllSequences()
        {
            foreach (var seq in sequences)
            {
                seq.CancelSequence();
            }
        }
    }
    public class GeneralTrialSequenceControllerConfig : ITrialSequenceControllerConfig
    {
        public ITaskTrialConfig TrialConfig { get; private set; }
        public ISequenceEventHandler StimulusView { get; private set; }
        public ISequenceEventHandler ResponseView { get; private set; }
        
        public GeneralTrialSequenceControllerConfig(ITaskTrialConfig trialConfig, ISequenceEventHandler stimulusView, ISequenceEventHandler responseView)
        {
            TrialConfig = trialConfig;
            StimulusView = stimulusView;
            ResponseView = responseView;
        }
    }
    
    public class GeneralTrialSequenceOutput : ITrialSequenceOutput
    {
        
    }
    
    /// <summary>
    /// Output variant that also carries one typed response result.
    /// </summary>
    public class SimpleResponseTrialSequenceOutput<T> : GeneralTrialSequenceOutput
    {
        public ResponseStepResult<T> Response;
    }
    

}
