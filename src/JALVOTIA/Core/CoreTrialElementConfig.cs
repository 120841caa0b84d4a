/*
 * Declares a config class with no members, used as CoreTrialElementView's config type.
 */
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreTrialElementConfig {
		
	}
}
