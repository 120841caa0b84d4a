/*
 * Trial config holding an elements flag, a list of JSON element configs and a view elements
 * provider.
 */
using System.Collections.Generic;
using LightJson;
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreTaskTrialConfig : ITaskTrialConfig {
		public bool UsesElements {get; set;}
		
		public List<JsonObject> TrialElementConfigs { get; set;}
		
		public ICoreViewElementsProvider ViewElementsProvider { get; set; }
	}
}
