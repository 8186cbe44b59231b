/*
 * Drives a MeterBatch directly. PrepareBatch creates the batch, AddMeter sets up a GenesisMeter
 * for a slot from the config file and adds it, and the start and stop calls pass through to the
 * batch. GetVolume polls one slot's meter until its result can be read. PrepareBatch must run
 * first because the other working methods dereference mb, which is null until then.
 */
using Logic.ProductionToProductMapper.Cordonel;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Metrology.Measurements;
using PelmeZa.DataPackage;

namespace PelmeZa
{
    [Guid("F8776118-8F65-4361-A7F2-6857621D5538")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ICtlBatch))]
    class easyBatch
    {
        private MeterBatch mb;

        public void PrepareBatch(bool useRequest, bool rawLogging)
        {
            // Each call builds a new batch, so meters added to an earlier batch can no longer be
            // reached through mb.
            mb = new MeterBatch("");
        }

        public void AddMeter(string serialNumber, int slot)
        {
            GenesisMeter meter = new GenesisMeter();
            meter.SerialNumber = serialNumber;
            meter.SetupFromConfigFile(slot, true);
            // Raw data logging is switched off for every meter added this way.
            meter.LogRawData(false);
            mb.AddMeter(meter);
        }

        public void PrepareMeters(double errorFrame, bool isAdjustment, bool IsFlyingStartStop)
        {
        }

        public void SetBatchInfos(double refFlowrate = 0, double refTestTime = 0, double refFlowUncorrected = 0, int currentPulse = 0, double currentRefVolume = 0, int remainingPulse = 0, string period = "-")
        {

        }

        public void StartMeasurement()
        {
            mb.MetersStartMeasurement();
        }

        public void StopMeasurement()
        {
            mb.MetersStopMeasurement();
        }

        public double GetVolume(int Slot, int Chnnl, double refVol, double doubleRefTime)
        {
            int retryAmount = 0;
            IMeter testMeter = mb.GetMeter(Slot);

            #region wait for meter end
            // Polls at most 100 times with a 10 ms sleep each time, so the wait is bounded at
            // about one second (100 × 10 ms) plus the time spent checking state.
            while ((testMeter.GetMeasurementState()!= Jaltelio.Common.Metrology.Measurements.Consts.MeasurementStates.ReadyToRead)
                &&(retryAmount < 100))
            {
                System.Threading.Thread.Sleep(10);
                retryAmount++;
            }
            #endregion
            // The state is checked again because the loop also ends when the retries run out; a
            // meter that is still not ReadyToRead gives 0 instead of a result.
            if (testMeter.GetMeasurementState() == Jaltelio.Common.Metrology.Measurements.Consts.MeasurementStates.ReadyToRead)
            {
                return testMeter.GetMainMeasurementResult(refVol, doubleRefTime).DutVolumeCm;
            }

            return 0;
        }
    }
}
