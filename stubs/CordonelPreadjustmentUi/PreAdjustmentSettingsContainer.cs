/*
 * STAND-IN: the settings of the pre-adjustment control (see PreAdjustmentControl.cs), as PreAdjWr
 * hands them over.
 */
using Logic.ProductionToProductMapper.Cordonel;

namespace CordonelPreadjustmentUi.Parameters
{
    public class PreAdjustmentSettingsContainer
    {
        /// <summary>
        /// Only eight arguments are kept (paths, meter slots, temperature meter slots, size, the
        /// before-test temperature limits and the PCB flush duration and flow); every other
        /// argument is dropped here and has no property.
        /// </summary>
        public PreAdjustmentSettingsContainer(int numberOfPaths, int[] meterSlots, string cultureString, int[] tempMeterSlots,
            MeterSize size, double nominalFlowrateQmH, double mediumTargetFlowrateQmH, double initialOperationFlowrateQmH,
            int preAdjustmentRequiredPulses, double preAdjustmentErrorAcceptedPercent, bool useHotBoxForFlushing,
            bool skipFlushingWhenBoxIsCold, double temperaturMinBeforeTestC, double temperaturMinDuringTestC,
            int flushingDurationForPcbS, double flushFlowrateForPcbQmH, double temperaturMaxBeforeTestC, int temperaturFinalState,
            bool adcAverageOverFlow, int dataTimeoutInMs, int systemFlowAdjustmentTimeoutInMs, int postAdjustmentDurationInS,
            int waitingBeforeTransmissionInS, int lineLossPressureInPa, int preAdjustmentVersion, int mgmt_PassingValue,
            int SystemMaxOperatingPressure)
        {
            NumberOfPaths = numberOfPaths;
            MeterSlots = meterSlots;
            TempMeterSlots = tempMeterSlots;
            Size = size;
            TemperaturMinBeforeTestC = temperaturMinBeforeTestC;
            TemperaturMaxBeforeTestC = temperaturMaxBeforeTestC;
            FlushingDurationForPcbS = flushingDurationForPcbS;
            FlushFlowrateForPcbQmH = flushFlowrateForPcbQmH;
        }

        public int NumberOfPaths { get; }
        public int[] MeterSlots { get; }
        public int[] TempMeterSlots { get; }
        public MeterSize Size { get; }
        public double TemperaturMinBeforeTestC { get; }
        public double TemperaturMaxBeforeTestC { get; }
        public int FlushingDurationForPcbS { get; }
        public double FlushFlowrateForPcbQmH { get; }

        public override string ToString()
        {
            return $"paths={NumberOfPaths}, meters=[{string.Join(",", MeterSlots)}], tempMeters=[{string.Join(",", TempMeterSlots)}], size={Size}";
        }
    }
}
