/*
 * Holds one meter's calibration values with a date, a database id, a success flag and a keyed log.
 * There are three channels of cal factor, zero offset, first-hit percent and ToF temperature
 * offset, plus shared first-hit settings and the meter size. Both constructors create an empty
 * log. The full constructor sets only the calibration values and the meter size, leaving Date,
 * DbId and Succesfull at their defaults. AddAdditionalLog gathers text per key, so a repeated key
 * is added to the existing entry instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Logic.ProductionToProductMapper.Cordonel
{
    public class CalibrationResult
    {
        public ushort MeterSize { get; set; }

        public uint CalFactor1 { get; set; }
        public uint CalFactor2 { get; set; }
        public uint CalFactor3 { get; set; }
        public int ZeroOffset1 { get; set; }

        public int ZeroOffset2 { get; set; }

        public int ZeroOffset3 { get; set; }

        public ushort FirstHitUpdatePeriod { get; set; }

        public ushort FirstHitShift { get; set; }

        public ushort FirstHitPercent1 { get; set; }

        public ushort FirstHitPercent2 { get; set; }
        public ushort FirstHitPercent3 { get; set; }
        public int   ToFTempOffset1 { get; set; }
       
        public int  ToFTempOffset2 { get; set; }

        public int ToFTempOffset3 { get; set; }


        public DateTimeOffset Date { get; set; }

        public int DbId { get; set; }

        public bool Succesfull {get;set; }

        /// <summary>
        /// This is a public field, not a property, so callers can replace it; if it is set to null,
        /// AddAdditionalLog throws NullReferenceException.
        /// </summary>
        public Dictionary<string, string> AdditionalLogInfos;

        public CalibrationResult()
        {
            AdditionalLogInfos = new Dictionary<string, string>();
        }

        /// <summary>
        /// Meter size comes last here, though it is the first property. DbId stays 0, Succesfull
        /// false and Date DateTimeOffset.MinValue until they are set.
        /// </summary>
        public CalibrationResult(UInt32 roCalFactor1, 
                                 UInt32 roCalFactor2, 
                                 UInt32 roCalFactor3, 
                                 Int32 roZeroOffset1, 
                                 Int32 roZeroOffset2, 
                                 Int32 roZeroOffset3, 
                                 UInt16 roFirstHitUpdatePeriod, 
                                 UInt16 roFirstHitShift, 
                                 UInt16 roFirstHitPercent1, 
                                 UInt16 roFirstHitPercent2, 
                                 UInt16 roFirstHitPercent3, 
                                 Int32 roToFTempOffset1, 
                                 Int32 roToFTempOffset2, 
                                 Int32 roToFTempOffset3, 
                                 UInt16 roMeterSize)
        {
            CalFactor1 = roCalFactor1;
            CalFactor2 = roCalFactor2;
            CalFactor3 = roCalFactor3;
            ZeroOffset1 = roZeroOffset1;
            ZeroOffset2 = roZeroOffset2;
            ZeroOffset3 = roZeroOffset3;
            FirstHitUpdatePeriod = roFirstHitUpdatePeriod;
            FirstHitShift = roFirstHitShift;
            FirstHitPercent1 = roFirstHitPercent1;
            FirstHitPercent2 = roFirstHitPercent2;
            FirstHitPercent3 = roFirstHitPercent3;
            ToFTempOffset1 = roToFTempOffset1;
            ToFTempOffset2 = roToFTempOffset2;
            ToFTempOffset3 = roToFTempOffset3;
            MeterSize = roMeterSize;
            AdditionalLogInfos = new Dictionary<string, string>();
        }
       public void AddAdditionalLog(string key, string value)
        {
            // A repeated key is merged instead of passed to Add, which would throw
            // ArgumentException on a duplicate; a null key throws ArgumentNullException here.
            if (AdditionalLogInfos.ContainsKey(key))
            {
                // The new text is joined with a space, Environment.NewLine and a space: existing
                // "a" plus "b" becomes "a", space, newline, space, "b".
                AdditionalLogInfos[key] = AdditionalLogInfos[key] +" " + Environment.NewLine + " " + value;
            }
            else
            {
                AdditionalLogInfos.Add(key, value);
            }
        }
    }
}
