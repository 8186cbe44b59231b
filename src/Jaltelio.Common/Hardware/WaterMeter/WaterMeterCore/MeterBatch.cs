/*
 * The meters of one test run. AddMeter makes a meter ready for use: it loads its register
 * definitions (configuration.json from the batch's location, else the Genesis application-data
 * folder) and opens its ports. The Meters* members run one step on every meter in turn; a removed
 * meter is disposed, which frees its ports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters;

namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore
{
    public class MeterBatch : IDisposable
    {
        private readonly string _configurationLocation;

        public List<IMeter> ListOfMeters { get; } = new List<IMeter>();

        public MeterBatch(string configurationLocation)
        {
            _configurationLocation = configurationLocation ?? "";
        }

        /// <summary>
        /// A meter whose configuration or ports fail is disposed and left out; the failure goes to
        /// the caller.
        /// </summary>
        public void AddMeter(IMeter meter)
        {
            ListOfMeters.Add(meter);
            try
            {
                (meter as IWaterMeterWithRegisters)?.LoadConfiguration(_configurationLocation);
                meter.ConnectMeter();
            }
            catch (Exception)
            {
                RemoveMeter(meter);
                throw;
            }
        }

        public void RemoveMeter(IMeter meter)
        {
            if (ListOfMeters.Remove(meter))
                meter.Dispose();
        }

        public void RemoveAllMeters()
        {
            foreach (var meter in ListOfMeters.ToList())
                RemoveMeter(meter);
        }

        public IMeter GetMeter(int slot)
        {
            return ListOfMeters.FirstOrDefault(m => m.Slot == slot);
        }

        public void MetersLogin() => ListOfMeters.ForEach(m => m.Login());

        public void MetersInitMeasurement() => ListOfMeters.ForEach(m => m.InitMeasurement());

        public void MetersStartMeasurement() => ListOfMeters.ForEach(m => m.StartMeasurement());

        public void MetersStopMeasurement() => ListOfMeters.ForEach(m => m.StopMeasurement());

        public void MetersInitCalibration() => ListOfMeters.ForEach(m => m.InitCalibration());

        public void MetersStartCalibration() => ListOfMeters.ForEach(m => m.StartCalibration());

        public void MetersStopCalibration() => ListOfMeters.ForEach(m => m.StopCalibration());

        public void Dispose()
        {
            RemoveAllMeters();
        }
    }
}
