/*
 * Builds the responder output from the response view's timestamps, with timeouts turned off.
 */
using UnityEngine;

namespace NewMNRead {
public class NewMNReadTaskResponder : TaskPattern.GeneralTaskResponder {
	NewMNReadTaskResponderConfig _config => Config as NewMNReadTaskResponderConfig;

	protected override bool CanTimeout() => false;

	// override return the actual reponder output
	protected override TaskPattern.ITaskResponderOutput ConstructOutput(TaskPattern.ITaskView sender) {
		// The sender must implement the response-source interface; both values are Epoch
		// timestamps, so the elapsed response time is responseTime minus responseStartTime.
		var source = (INewMNReadResponseSource)sender;

		var output = this.ConstructBaseOutput<NewMNReadTaskResponderOutput>(sender);

		output.responseStartTime = source.GetResponseStartTime();
		output.responseTime = source.GetResponseTime();

		return output;
	}
}

public class NewMNReadTaskResponderOutput: TaskPattern.GeneralTaskResponderOutput {
	public double responseTime;
	public double responseStartTime;
}


public class NewMNReadTaskResponderConfig: TaskPattern.GeneralTaskResponderConfig {
}
} // NewMNRead
