/*
 * Test outcome; Fail has value zero, so it is the default.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    public enum Result { Fail, Pass };
}
