/*
 * Contract for one channel's measurement run: callers start and stop it, feed records through
 * AddData, request intermediate records, and read results built from the stored records.
 */
using System;
using Jaltelio.Common.Metrology.Measurements.Consts;

namespace Jaltelio.Common.Metrology.Measurements
{
    public interface IMeasurement : IDisposable
    {
        event EventHandler OnActionStateHasChanged;

        /// <summary>
        /// Hides object.GetType; BaseMeasurement returns the record type given at construction.
        /// </summary>
        Type GetType();
        int GetChannel();
        MeasurementStates MeasurementState { get; set; }



        void Clear();
        void AddData(IMeasurementRecord record);

        MeasurementStates GetMeasurementState();

        void StartMeasurement();
        void StopMeasurement();

        MeasurementResults GetShortTermMeasurementResult(double? RefVolumeCm = null, double? refTimeS = null);
        MeasurementResults GetIntermediateMeasurementResult(double? RefVolumeCm = null, double? refTimeS = null);
        MeasurementResults GetFinalMeasurementResult(double? RefVolumeCm, double? refTimeS = null);

        void RequestIntermediateRecord();





    }
}
