/*
 * Measurement units written by UnitsConverter; ΜA and MA are different identifiers.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    public enum Units { Db, Empty, KHz, MA, Volt, ΜA };
}
