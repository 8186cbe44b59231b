/*
 * The radio test of a PCB as the test station stores it (JSON): the overall result, the results of
 * its test steps, and the values of its calibration loops. Only the members OrderRadioParameter
 * reads are held.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    public class RadioTest
    {
        public Result TestResult { get; set; }

        public Dictionary<string, TestStepResult> TestStepResults { get; set; }

        public Dictionary<string, Value> TestStepLoopCalibrate { get; set; }

        public static RadioTest FromJson(string json) => JsonConvert.DeserializeObject<RadioTest>(json);
    }

    public class TestStepResult
    {
        public long Id { get; set; }
        public Result? Result { get; set; }
        public string TestStepType { get; set; }
        public string TestValue { get; set; }
    }

    /// <summary>
    /// One pass of a calibration loop.
    /// </summary>
    public class Value
    {
        public string ResultCalibration { get; set; }
        public string LengthCode { get; set; }
        public string IPowerLevelCalculated { get; set; }
        public string IAntennaMatching { get; set; }
        public string SLookupTablePower { get; set; }
    }

    /// <summary>
    /// A test limit: one of the known texts, or a number.
    /// </summary>
    public struct UpperLimit
    {
        public DReferencePowerHigh1? Enum;
        public long? Integer;
    }
}
