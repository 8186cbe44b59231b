/*
 * Plain data holder for a pass flag, an optional station id and free text.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.ProcessState
{
    public class PressureTestResult
    {
        public bool Passed { get; set; }
        public int? StationId { get; set; }
        public string FreeText { get; set; }
    }
}
