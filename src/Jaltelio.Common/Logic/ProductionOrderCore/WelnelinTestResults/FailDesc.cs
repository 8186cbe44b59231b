/*
 * Three failure description values, one of which is Empty.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    public enum FailDesc { CouldNotSetCwWithInternalPowerLevel, Empty, ErrorCheckCalculatePowerDifferenz };
}
