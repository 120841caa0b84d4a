/*
 * Packages a response into VelveTorResponderOutput, reading times from the sending view, which
 * must implement IVelveTorResponderSource. CanTimeout returning false switches off this
 * responder's own timeout.
 */
using UnityEngine;
using TaskPattern;

namespace NewVelveTor
{
	public class VelveTorResponder : GeneralTaskResponder
	{
		private VelveTorResponderConfig _config => Config as VelveTorResponderConfig;

		protected override bool CanTimeout()
		{
			return false ;
		}

		protected override void DoFinishBegin()
		{
			base.DoFinishBegin();
			(TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
		}

		protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
		{
			IVelveTorResponderSource source = sender as IVelveTorResponderSource;
			// When the no-response timeout flag is set, the response time is recorded as -1, while
			// the response start time is still read from the source.
			return new VelveTorResponderOutput()
			{
				startTime = _startTime,
				responseTime = _noResponseTimeout ? -1 : source.GetResponseTime(),
				responseStartTime = source.GetResponseStartTime(),
				elapsedTime = _elapsedTime,
				timedOut = _noResponseTimeout
			};
		}
	}
}
