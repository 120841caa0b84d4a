/*
 * Tallies and logs trial results for the reading task. The accumulator counts every added result
 * as correct or incorrect by its evaluator output, and the summary logger writes those totals
 * once, with the run's start and end times, to the battery log. The trial logger writes an event
 * stream to its own general log: a Start entry created lazily on the first result or abort, then
 * one Trial or Abort entry per call, and an End entry when EndTrialLogger is called.
 */
using System;
namespace NewMNRead {
public class NewMNReadTaskAccumulator: TaskPattern.GeneralTaskAccumulator {
	protected NewMNReadTaskAccumulatorOutput accumulatorOutput;

	public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {
		// Created lazily, so Output returns null until a first result arrives.
		if(accumulatorOutput == null) {
			accumulatorOutput = new NewMNReadTaskAccumulatorOutput();
		}

		DoAddResults(taskTrialResult, trialOutput);
	}

	void DoAddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {
		var result = taskTrialResult as NewMNReadTaskTrialResult;
		var evaluation = result.EvaluatorOutput;

		accumulatorOutput.TotalTrials++;
		// Each trial adds to exactly one of the two counts, so TotalCorrect plus TotalIncorrect
		// equals TotalTrials.
		accumulatorOutput.TotalCorrect += evaluation.IsCorrect ? 1 : 0;
		accumulatorOutput.TotalIncorrect += evaluation.IsCorrect ? 0 : 1;
	}

	public override TaskPattern.ITaskAccumulatorOutput Output() => accumulatorOutput;
}

public class NewMNReadTaskAccumulatorOutput: TaskPattern.ITaskAccumulatorOutput {
	public int TotalCorrect;
	public int TotalIncorrect;
	public int TotalTrials;
}


public class NewMNReadTaskSummaryLogger : TaskPattern.GeneralTaskSummaryLogger
{
	private TaskPattern.GeneralTaskSummaryLogger _summaryLog;
	private Stimuli.NewMNReadTaskStageInfo _stageInfo;
	private RALNOFEN.Scripting.GlobalRuntimeContext _scriptContext;

	private double _startTime;

	public NewMNReadTaskSummaryLogger(
		Stimuli.NewMNReadTaskStageInfo stageInfo,
		RALNOFEN.Scripting.GlobalRuntimeContext scriptContext) {
		_stageInfo = stageInfo;
		_scriptContext = scriptContext;
		// The start time is taken when the logger is built, not when the first trial runs.
		_startTime = RALNOFEN.Utility.Epoch.Time;
	}

	public override void Finalize(TaskPattern.ITaskAccumulatorOutput accumulatorOutput) {
		var output = accumulatorOutput as NewMNReadTaskAccumulatorOutput;
		// Nothing is logged when no result was accumulated or the output is of another type.
		if(output == null) {
			return;
		}

		var name = "NewMNReadSummary";
		var log = LogManager.GetBatteryLog();

		log.LogJsonObject(name, _startTime, new LightJson.JsonObject {
			{ "Parameters", _scriptContext.Serialize() },
			{ "TotalTrials", output.TotalTrials },
			{ "NumCorrect", output.TotalCorrect },
			{ "NumIncorrect", output.TotalIncorrect },
			{ "StartTime", _startTime },
			{ "EndTime", RALNOFEN.Utility.Epoch.Time },
		});
	}
}

public class NewMNReadTaskTrialLogger : TaskPattern.GeneralTaskTrialLogger {
	protected GeneralPartLog trialLog;

	protected Stimuli.NewMNReadTaskStageInfo stageInfo;
	protected RALNOFEN.Scripting.GlobalRuntimeContext scriptContext;
	/// <summary>
	/// Must be assigned before the first AddResults, since the logged sentence is read from its
	/// current trial.
	/// </summary>
	public NewMNReadTaskItemConfigurator ItemConfigurator;

	public NewMNReadTaskTrialLogger(Stimuli.NewMNReadTaskStageInfo stageInfo,
		RALNOFEN.Scripting.GlobalRuntimeContext scriptContext) {
		this.stageInfo = stageInfo;
		this.scriptContext = scriptContext;
	}

	void BeginTrialLogger() {
		trialLog = LogManager.CreateGeneralLog("NewMNReadTrial", stageInfo.Serialize(), scriptContext.Serialize());
		trialLog.LogJsonObject(new LightJson.JsonObject {
			{ "Event", "Start" },
			{ "Time", RALNOFEN.Utility.Epoch.Time },
		});
	}

	public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {
		// The log and its Start event are created on whichever comes first, a result or an abort.
		if (trialLog == null) {
			BeginTrialLogger();
		}
		var result = taskTrialResult as NewMNReadTaskTrialResult;
		trialLog.LogJsonObject(new LightJson.JsonObject {
			{ "Event", "Trial" },
			{ "TrialNumber", result.TrialNumber },
			{ "Trial", ItemConfigurator.CurrentTrial.TrialSentence },
			{ "IsCorrect", result.EvaluatorOutput.IsCorrect },
			{ "ResponseTime", result.ResponseTime }
		});
	}
	
	public override void AddAbortRequest(TaskPattern.AbortRequest request) {
		if (trialLog == null) {
			BeginTrialLogger();
		}
		trialLog.LogJsonObject(new LightJson.JsonObject {
			{ "Event", "Abort" },
			{ "Type", request.requestType.ToString() },
			{ "Reason", request.reason},
			{ "Time", RALNOFEN.Utility.Epoch.Time }
		});
	}

	/// <summary>
	/// Writes into the existing log, so at least one result or abort must have been added first.
	/// </summary>
	public void EndTrialLogger() {
		trialLog.LogJsonObject(new LightJson.JsonObject {
			{ "Event", "End" },
			{ "Time", RALNOFEN.Utility.Epoch.Time },
		});
	}
}
} // NewMNRead
