/*
 * Declares a disposable COM dispatch interface for preadjustment that is set up with path and slot
 * counts and a culture string, takes per-slot meter enables with a serial, and is polled through
 * GetPollingAction.
 */
using System;
using System.Runtime.InteropServices;
using Jaltelio.Common.Metrology.Measurements;
using PelmeZa.DataPackage;

namespace PelmeZa
{
    [Guid("17A13699-79CA-4F07-A65D-18087B932F68")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICtlPreadjustment : IDisposable
    {
        int GetFlushDurationS();
        int GetFlushFlowrateQmH();
        PollingAction GetPollingAction();
        void PrepareAction(int numberOfPaths, int slotCount, string cultureStr);
        /// <summary>
        /// This overload differs from the one above only by the int MeterSize; PrepareActionAuto
        /// takes the same four arguments.
        /// </summary>
        void PrepareAction(int numberOfPaths, int slotCount, string cultureStr, int MeterSize);
        void PrepareActionAuto(int numberOfPaths, int slotCount, string cultureStr, int MeterSize);
        void EnableMeter(int slot, bool Enabled, string Srn);
        void StartAction();
        void SetFlushIsDone();
        bool GetMeterIsDone(int Slot);
        void SetTestBenchTemp(double temp);
        void SetTestSetupContainer(TestSetupContainer container);
    }
}
