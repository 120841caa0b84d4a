/*
 * Turns dataset items into the per-trial item config. Configure stores the config and creates Stim
 * once. Each UpdateConfiguration then asks the dataset for the item at the given trial index and
 * copies its sentence into Stim.stimText. Configure must run before UpdateConfiguration, because
 * the latter reads Config.dataset and Stim.
 */
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadItemConfigurator : ITaskItemConfigurator
    {
        private MNReadItemConfiguratorConfig Config;

        private MNReadDatasetItem _trial;
        
        public bool HasTrial => _trial != null;
        

        public MNReadItemConfig Stim { get; protected set; }

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            Config = config as MNReadItemConfiguratorConfig;
            CreateConfigs();
            return this;
        }
        
        
        protected virtual void CreateConfigs()
        {
            if (Stim == null)
            {
                Stim = new MNReadItemConfig();
            }
        }

        public virtual void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            
            ITaskTrialResult result = (configuratorParams as GeneralTaskItemConfiguratorParams)?.trialResult;
            bool previousCorrect = ((MNReadTaskTrialResult)result)?.isCorrect ?? false;

            // Missing params or a missing result give false; a missing trial index gives -1, which
            // NextTrial treats as out of range and answers with null. HasTrial then becomes false
            // and Stim keeps its previous text.
            var prevTrialIndex = (configuratorParams as GeneralTaskItemConfiguratorParams)?.trialIndex ?? -1;
            

            _trial = Config.dataset.NextTrial(previousCorrect, prevTrialIndex);
			
            SetStim(_trial);            

            SetResponses();            
        }

        protected virtual void SetStim(
	        MNReadDatasetItem nextTrial)
        
        {
	        if (nextTrial == null)
		        return;



			Stim.stimText = nextTrial.stimulusSentence.SentenceString;

			
			
        }
        
        protected virtual void SetResponses()
        {

        	
		}



    }
}
