/*
 * Task builder for the squared tasks; it adds nothing to CoreTaskBuilder.
 */
using JALVOTIA.Core;
using JALVOTIA.Core.Services.Api;
using TaskPattern;

namespace NewMuri
{
    public class SquaredBaseTaskBuilder : CoreTaskBuilder
    {
    }
}
