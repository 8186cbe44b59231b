/*
 * Data holders for a pressure result and its test points. Most result properties are backed by
 * fields that start with defaults, while PcbId and Testpoints are public fields left null until
 * set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Jaltelio.Common.Logic.ProductionOrderCore.TestResults
{
    public class PressureResultData
    {
        private int rev = 0;
        public int Rev { get => rev; set => rev = value; }

        /// <summary>
        /// Passed is nullable but starts at false, so a new object reads as not passed rather than
        /// unknown.
        /// </summary>
        private bool? passed = false;
        public bool? Passed { get => passed; set => passed = value; }

        private string testerName = "M. Muster";
        public string TesterName { get => testerName; set => testerName = value; }

        public string PcbId;

        /// <summary>
        /// Pressure and leak rate are kept as text, not numbers, and are never parsed here.
        /// </summary>
        private string testPressure = "6";
        public string TestPressure { get => testPressure; set => testPressure = value; }

        public List<PressureTestPoints> Testpoints;

        /// <summary>
        /// The default leak-rate text begins with a tab character.
        /// </summary>
        private string leakRate = "\t1E-5";
        public string LeakRate { get => leakRate; set => leakRate = value; }

        private string remark = "";
        public string Remark { get => remark; set => remark = value; }
    }

    public class PressureTestPoints
    {
        public int Ident { get; set; }

        public string Input { get; set; }
    }
}
