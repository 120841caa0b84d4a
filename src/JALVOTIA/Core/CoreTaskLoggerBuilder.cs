/*
 * Declares an empty class with no fields or methods.
 */
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreTaskLoggerBuilder {

	}
}
