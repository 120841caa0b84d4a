/*
 * Extends the general responder config with the task's timing settings.
 */
using UnityEngine;
using TaskPattern;
namespace NewVelveTor
{
	public class VelveTorResponderConfig : GeneralTaskResponderConfig
	{
		public VelveTorTimingConfig timingConfig;
	}
}
