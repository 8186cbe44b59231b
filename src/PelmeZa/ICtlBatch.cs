using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PelmeZa.DataPackage;
using PelmeZa.Enums;

namespace PelmeZa
{
    /// <summary>
    /// The main interface between the C# solution and LabView. 
    /// </summary>
    [Guid("35C5564E-3279-402E-B504-615467589610")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICtlBatch : IDisposable
    {
        #region embedded C# control functions
        //Routines to setup the batch
        void PrepareBatch(bool useRequest, bool rawLogging, bool checkAllChannels, bool manualAdjustment, string ControlSrt);
        void AddMeter(string serialNumber, int slot);
        /// <summary>
        /// Reports the final outcome for one slot once its test ends.
        /// </summary>
        void MeterDone(int slot, bool Succeed);
        void SetErrorFrame(int slot, double errorFrame = 0);
        /// <summary>
        /// Defaults let late-bound callers omit trailing arguments; "-" marks an unknown meter
        /// size.
        /// </summary>
        void PrepareMeters(string meterDn = "-", double refPulseValence = 0, double predictedQFlow = 0, double predictedTs = 0, double refError = 0, bool isAdjustment = false, bool IsFlyingStartStop = true);
        /// <summary>
        /// forceMeterUpdate defaults to false, so meter updates happen only when the caller asks.
        /// </summary>
        void SetBatchInfos(double refFlowrate = 0, double refTestTime = 0, double refFlowUncorrected = 0, int currentPulse = 0, double currentRefVolume = 0, int remainingPulse = 0, string period = "-", bool forceMeterUpdate = false);
        void StartMeasurement();
        void StopMeasurement();
        void SetLoggerActionText(string ActionText);

        /// <summary>
        /// Pending means the calibration is still running; the caller polls until another value
        /// returns.
        /// </summary>
        LegacyCalibrationResult GetCalibrationIsDone();
        LegacyCalibrationResult GetCalibrationResult(int slot);
        void StartStoreCalibration(double RefVolume, double testTimeRef);
        /// <summary>
        /// AdjustmentPerc defaults to 0 for callers that pass no adjustment.
        /// </summary>
        void StartStoreCalibrationAuto(double RefVolume, double testTimeRef, double AdjustmentPerc = 0);

        //Version Control
        string GetVersion();

        //Get result from the measurement
        Results GetResults(int Slot, int Chnnl, double refVol, double doubleRefTime);

        //Logging
        void LogMeter(int slot, string message);

        //Remove
        void RemoveMeter(int slot);

        //status Functions
        bool IsBusy();

        /// <summary>
        /// Separate from IDisposable.Dispose so the caller can say whether disposal comes from
        /// code.
        /// </summary>
        void Dispose(bool fromCode);

        /// <summary>
        /// It will generates the calibration table as it did when it was manually from LabView side using the same methodology and C# api.
        /// </summary>
        void SetTestSetupContainer(TestSetupContainer container);


        #endregion
    }
}
