/*
 * A water meter as a batch and the test-bench controls drive it: log in, run a measurement or a
 * calibration, read its states and results, show a process state.
 */
using System;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.Consts;
using Jaltelio.Common.Metrology.Measurements;
using Jaltelio.Common.Metrology.Measurements.Consts;

namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore
{
    public interface IMeter : IDisposable
    {
        event EventHandler OnDisposeCompleted;

        int Slot { get; set; }

        string SerialNumber { get; }

        /// <summary>Opens the meter's ports and links them to its protocols.</summary>
        void ConnectMeter();

        bool Login();

        void InitMeasurement();

        void StartMeasurement();

        void StopMeasurement();

        void InitCalibration();

        void StartCalibration();

        void StopCalibration();

        MeasurementStates GetMeasurementState(int? onlyChannelNr = null);

        MeasurementStates GetCalibrationState();

        MeasurementResults GetMainMeasurementResult(double? refVolume = null, double? refTimeS = null, bool intermediateMeasurement = false);

        void SetProcessState(DisplayCodes newState, bool webRequest = true);

        void WriteLog(string text);
    }

    /// <summary>
    /// The events a meter raises to COM clients.
    /// </summary>
    public interface IMeterEvents
    {
    }
}
