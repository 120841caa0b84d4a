using CoreNBack;
using CoreSequence;
using DorbeDex.Garrerix;
using DorbeDex.Garrerix.NBack;
using Lameback;
using TaskPattern;

namespace DorbeDex
{
    /// <summary>
    /// The response view of the n-back game (the scene's NBackGameManager): each trial's picture
    /// goes into the game as the next gem, with its stimulus type (AddStim); a block of another
    /// level sets the game's level (SetNLevel); the end of the gem is the trial's answer, 1 when
    /// the runner collected it and 0 when it passed it by (GemFinished). The tutorial's "pause",
    /// "unpause" and "jump" events pause the game and make the runner jump.
    /// </summary>
    public class RecollectNBackGamifiedResponseViewAdapter : GeneralTaskResponseView
    {
        /// <summary>The game the task started; a game scene's game starts once, at its first gem.</summary>
        private static NBackGameManager startedGame;

        private ISequenceResponseHandle<int> responseHandle;

        private CoreNBackResponseViewConfig _config => Config as CoreNBackResponseViewConfig;

        protected override bool DoPresent()
        {
            responseHandle = null;
            return false;
        }

        protected override bool DoDismiss()
        {
            return false;
        }

        protected override void AddListeners()
        {
            RemoveListeners();
            NBackGameManager.Instance.GemFinished += GemFinished;
        }

        protected override void RemoveListeners()
        {
            if (NBackGameManager.Instance != null) NBackGameManager.Instance.GemFinished -= GemFinished;
        }

        public override void ShowElement(string key, object content = null)
        {
            if (key != "Gem") return;
            NBackGameManager game = NBackGameManager.Instance;
            CoreNBackItemConfig item = _config.itemConfig;
            if (startedGame != game)
            {
                startedGame = game;
                game.Initialize(DifficultyClass.Bronze, item.nBack);
            }
            else if (game.NLevel != item.nBack)
            {
                game.SetNLevel(item.nBack);
            }
            game.AddStim(item.stimulus, StimulusTypeOf(item.trialType));
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            this.responseHandle = responseHandle as ISequenceResponseHandle<int>;
        }

        private void GemFinished(bool collected)
        {
            responseHandle?.Respond(collected ? 1 : 0);
        }

        public override void HandleSequenceEvent(ISequenceEvent e)
        {
            switch (e.Id)
            {
                case "pause":
                    GameModeManager.Pause();
                    break;
                case "unpause":
                    GameModeManager.Unpause();
                    break;
                case "jump":
                    Player.instance.Jump();
                    break;
            }
        }

        protected override void RequestAbort(AbortRequest abortRequest)
        {
            responseHandle?.SetAbortRequest(abortRequest);
            responseHandle?.Respond(-1);
        }

        /// <summary>The game's name for what a picture is to the one n back.</summary>
        public static StimulusType StimulusTypeOf(CoreNBackTrialType trialType)
        {
            switch (trialType)
            {
                case CoreNBackTrialType.Target: return StimulusType.Target;
                case CoreNBackTrialType.Lure: return StimulusType.Lure;
                default: return StimulusType.NonTarget;
            }
        }
    }
}
