/*
 * Fixed limit values that the converters in UpperLimitConverter.cs map to exact JSON strings.
 */
using Newtonsoft.Json;

namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    public enum DReferencePowerHigh1 { Empty, The000999999999999979PowerDiff, The004PowerDiff, The031PowerDiff, The033PowerDiff, The034PowerDiff, The15, The182, The200, The2828 };
}
