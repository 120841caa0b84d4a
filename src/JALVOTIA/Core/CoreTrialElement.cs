/*
 * Trial element whose Begin, BeginWithJson and Done methods all do nothing.
 */
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreTrialElement : ICoreTrialElement {
		public void Begin() {}
		public void BeginWithJson(string json) {}
		public void Done() {}
	}
}
