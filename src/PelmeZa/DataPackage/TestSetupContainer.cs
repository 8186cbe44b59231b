/*
 * Carries a test setup across COM. TestSetupContainer holds bench-wide options plus a
 * MeterTestSettings entry per meter; it is passed in through SetTestSetupContainer and handed out
 * by ICtlTestBench.GetContainer. Results turns one MeasurementResults into read-only values and
 * exposes volume and time through the IResults dispatch interface.
 */
using Logic.ProductionToProductMapper.Cordonel;
using System.Runtime.InteropServices;
using Jaltelio.Common.Metrology.Measurements;
using PelmeZa.Enums;

namespace PelmeZa.DataPackage
{
    public class TestSetupContainer
    {
        /// <summary>
        /// Starts true while DirectStart starts false, so a new container reads as still waiting
        /// for a decision with no immediate start.
        /// </summary>
        public bool WatingForDecision { get; set; } = true;
        public bool DirectStart { get; set; } = false;
        public TempSouceType TempSouce { get; set; }
        public MeterSize MeterSize { get; set; }
        public int DelayInSBeforStart { get; set; }
        public bool AllChanelsRequired { get; set; }
        public bool ProductionMode { get; set; }

        /// <summary>
        /// Each entry holds its own Slot number next to the serial and adjustment flags; the array
        /// is null until assigned.
        /// </summary>
        public MeterTestSettings[] meterTestSettings { get; set; }
    }

    public class MeterTestSettings
    {
        public int Slot { get; set; }
        public string SerialNr { get; set; }
        public bool FlowAdjustment { get; set; }
        public decimal FlowAdjustmentTarget { get; set; }
        public bool PreAdjustment { get; set; }
    }

    /// <summary>
    /// Visible in COM 
    /// </summary>
    [Guid("02FF165D-165C-4148-8B3B-1A7EE457731A")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IResults))]
    public class Results : IResults
    {
        public readonly double DutTimeS;

        public readonly double DutVolumeCm;
        public readonly int Channel;

        public double GetDutVolumeCm()
        {
            return DutVolumeCm;
        }

        public double GetTimeS()
        {
            return DutTimeS;
        }

        public readonly string WarningText = string.Empty;

        /// <summary>
        /// Leaves every field at its default: 0 for the numbers and an empty WarningText.
        /// </summary>
        public Results()
        {
        }

        public Results(MeasurementResults originResult)
        {
            Channel = originResult.Channel;
            DutTimeS = originResult.DutTimeS;
            // Copies CorrectedDutVolumeCm, so GetDutVolumeCm reports the corrected figure.
            DutVolumeCm = originResult.CorrectedDutVolumeCm;
        }

        public Results(MeasurementResults originResult, string warningText)
        {
            Channel = originResult.Channel;
            DutTimeS = originResult.DutTimeS;
            DutVolumeCm = originResult.CorrectedDutVolumeCm;
            WarningText = warningText;
        }
    }

    /// <summary>
    /// Visible in COM 
    /// </summary>
    [Guid("C9441042-95E4-4395-96F9-97533DC47266")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IResults
    {
        double GetDutVolumeCm();

        double GetTimeS();
    }
}
