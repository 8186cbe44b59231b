/*
 * Compares a device interval, given by start and stop records corrected by rollover totals, with
 * an optional reference volume and time. The constructor works in stages, and any failing check
 * sets State and returns, leaving later fields at 0 or null. Without a reference volume only
 * device volume, time and flow rate are filled. With a reference volume but no time, the scale
 * factor uses the raw device volume and the deviation is 0. With both, the device volume is first
 * rescaled to the reference time.
 */
using System;
using System.Linq;
using Jaltelio.Common.Metrology.Measurements.Consts;

namespace Jaltelio.Common.Metrology.Measurements
{
    public struct MeasurementResults
    {
        public readonly MeasurementResultsStates State;
        public readonly int Channel;
        
        public readonly double AccuDutOverflowVolumeCm;
        public readonly double AccuDutOverflowTimeS;

        public readonly IMeasurementRecord DutStartRecord;
        public readonly IMeasurementRecord DutStopRecord;
        public readonly double DutVolumeCm; //Q_Dut
        public readonly double CorrectedDutVolumeCm; //Q_Dut, corrected from DutTime, if it deviates from RefTime (digital Q) 

        public readonly double? RefVolumeCm; //Q_Ref;
        
        public readonly double DutTimeS; //t_Dut
        public readonly double? RefTimeS; //t_Ref;

        public readonly double? DutFlowRateCmPh; //Q1_Dut (in "ml/h");
        public readonly double? RefFlowRateCmPh; //Q1_Ref (in "ml/h");
 
        public readonly double? ScaleFactorRefToDut; // f1_Ref
        public readonly double? DeviationDutToRefRel; // d1_Ref
        public readonly double? DeviationDutToRefPer; // d1_Ref



        public MeasurementResults(IMeasurementRecord dutStartRecord, IMeasurementRecord dutStopRecord, double accuDutOverflowVolumeCm = 0, double accuDutOverflowTimeS = 0, double? refVolumeCm = null, double? refTimeS = null, int requiredChannel = 0)
        {  
            DutStartRecord = dutStartRecord;
            DutStopRecord = dutStopRecord;
            AccuDutOverflowVolumeCm = accuDutOverflowVolumeCm;
            AccuDutOverflowTimeS = accuDutOverflowTimeS;
            RefVolumeCm = refVolumeCm;
            RefTimeS = refTimeS;

            Channel = requiredChannel;

            State = MeasurementResultsStates.Okay;

            DutVolumeCm = 0;
            DutTimeS = 0;
            CorrectedDutVolumeCm = 0;

            DeviationDutToRefPer = null;
            DeviationDutToRefRel = null;
            ScaleFactorRefToDut = null;
            DutFlowRateCmPh = null;
            RefFlowRateCmPh = null;
              
            //--------------------------------------------------------------
            if ((requiredChannel != DutStartRecord.GetChannel()) || (requiredChannel != DutStopRecord.GetChannel()))
            {
                State = MeasurementResultsStates.WrongChannel;
                return;
            }
            // Example: start 100, stop 20, rollover 1000 gives 20 + 1000 − 100 = 920.
            DutVolumeCm = DutStopRecord.GetVolumeCm() + accuDutOverflowVolumeCm - DutStartRecord.GetVolumeCm();
            CorrectedDutVolumeCm = DutVolumeCm;
            double tempCorrectedDutVolumeCm = Math.Abs(CorrectedDutVolumeCm);

            DutTimeS = DutStopRecord.GetTimeS() + accuDutOverflowTimeS - DutStartRecord.GetTimeS();

            // DutVolumeCm and DutTimeS are already set when this or the next time check fails.
            if (accuDutOverflowTimeS < 0)
            {
                State = MeasurementResultsStates.InvalidOverFlowTime;
                return;
            }

            if ((DutTimeS < 0) || (DutStopRecord.GetTimeS() < 0) || (DutStartRecord.GetTimeS() < 0))
            {
                State = MeasurementResultsStates.InvalidDutTime;
                return;
            }
            // Negative times are caught above, so only exactly 0 reaches this check.
            if (Math.Abs(DutTimeS) <= 0)
            {
                State = MeasurementResultsStates.ZeroDutTime;
                return;
            }

            //this calculations are undependent from RefTimeS or refVolume, so they need to be calculated
            double tempFlow = DutVolumeCm / DutTimeS;
            // A per-second rate times 3600 gives a per-hour rate, e.g. 50 over 180 s gives 1000
            // per hour; a ZeroDutVolume result still carries this rate.
            DutFlowRateCmPh = tempFlow * (3600);

            // The absolute value lets a negative device volume (reverse flow) pass; only zero
            // fails.
            if (tempCorrectedDutVolumeCm <= 0)
            {
                State = MeasurementResultsStates.ZeroDutVolume;
                return;
            }

            if (refVolumeCm == null) 
            {
                return;
            }

            double absRefVolumeCm = Math.Abs(refVolumeCm.Value);
            if (absRefVolumeCm <= 0)
            {
                State = MeasurementResultsStates.ZeroRefVolume;
                return;
            }
            // The deviation starts at 0 and stays there, together with this scale factor, when
            // refTimeS is null, zero or negative.
            ScaleFactorRefToDut = absRefVolumeCm / tempCorrectedDutVolumeCm;
            DeviationDutToRefRel = 0;
            DeviationDutToRefPer = 0;


            if (refTimeS == null) 
            {
                return; 
            }
            if (Math.Abs(refTimeS.Value) <= 0)
            {
                State = MeasurementResultsStates.ZeroRefTime;
                return;
            }

            if (refTimeS.Value < 0)
            {
                State = MeasurementResultsStates.InvalidRefTime;
                return;
            }

            // Device volume as if measured over the reference time. Example: 100 over 10 s with
            // refTimeS 12 gives 120; with refVolumeCm 114 the scale factor is 0.95 and the
            // deviation (120 − 114) / 114 ≈ 5.26 percent, positive when the device reads high.
            CorrectedDutVolumeCm = tempFlow * refTimeS.Value;
            tempCorrectedDutVolumeCm = Math.Abs(CorrectedDutVolumeCm);


            // Uses the signed reference volume, while the scale factor and deviation use absolute
            // values.
            RefFlowRateCmPh = (refVolumeCm.Value / refTimeS.Value) * (3600);
            ScaleFactorRefToDut = absRefVolumeCm / tempCorrectedDutVolumeCm;
            DeviationDutToRefRel = (tempCorrectedDutVolumeCm - absRefVolumeCm) / absRefVolumeCm;
            DeviationDutToRefPer = DeviationDutToRefRel * 100;

        }
    }
}
