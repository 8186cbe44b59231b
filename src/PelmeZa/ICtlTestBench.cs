/*
 * Declares a disposable COM dispatch interface for the test bench that is sized with a slot count
 * in Init and ended with Kill. Its getters carry the names of the TestSetupContainer and
 * MeterTestSettings properties and return one value at a time, while GetContainer returns the
 * whole container.
 */
using System;
using System.Runtime.InteropServices;
using PelmeZa.DataPackage;
using PelmeZa.Enums;

namespace PelmeZa
{
    [Guid("852A21C6-E5A8-453E-833E-376804AAC368")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICtlTestBench : IDisposable
    {
        //Initialization Command
        void Init(int Slots);
        TestSetupContainer GetContainer();

        //Kill the form - when all is said and done this is the last function called
        void Kill();

        //Get-Functions
        bool GetWatingForDecision();
        bool GetDirectStart();
        TempSouceType GetTempSouce();
        /// <summary>
        /// Returns an int, while the container's MeterSize property is of type MeterSize.
        /// </summary>
        int GetMeterSize();
        int GetDelayInSBeforStart();
        bool GetAllChanelsRequired();
        bool GetProductionMode();

        bool GetSlotPresent(int slot);
        string GetSlotSerialNr(int slot);
        bool GetSlotFlowAdjustment(int slot);
        decimal GetFlowAdjustmentTarget(int slot);
        bool GetPreAdjustment(int slot);
        /// <summary>
        /// The Any getters take no slot, unlike the per-slot getters above.
        /// </summary>
        bool GetSlotFlowAdjustmentAny();
        bool GetPreAdjustmentAny();

    }
}
