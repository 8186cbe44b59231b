/*
 * Holds one calibration record for a meter: fifteen register values, a timestamp, a database id
 * and a map of extra log text. Cal factor, zero offset, first-hit percent and ToF temperature
 * offset each come in three numbered copies, while first-hit update period, first-hit shift and
 * meter size appear once. Every property passes straight through to its backing field with no
 * range check, so any value of the field's type is stored. Both constructors create the log
 * dictionary, and AddAdditionalLog merges repeated keys into one entry.
 */
using System;
using System.Collections.Generic;

namespace Logic.ProductionToProductMapper.Cordonel
{
	public class CalibrationResult
	{
        /// <summary>
        /// Backing fields start at zero, and the parameterless constructor leaves them there until
        /// a caller sets the properties.
        /// </summary>
        private uint calFactor1;
        private uint calFactor2;
        private uint calFactor3;
        private int zeroOffset1;
        private int zeroOffset2;
        private int zeroOffset3;
        private ushort firstHitUpdatePeriod;
        private ushort firstHitShift;
        private ushort firstHitPercent1;
        private ushort firstHitPercent2;
        private ushort firstHitPercent3;
        private int toFTempOffset1;
        private int toFTempOffset2;
        private int toFTempOffset3;
        private ushort meterSize;

		/// <summary>
		/// Public field that both constructors set to an empty dictionary, so AddAdditionalLog never
		/// meets null unless a caller replaces it.
		/// </summary>
		public Dictionary<string, string> AdditionalLogInfos;

        /// <summary>
        /// Determins the value to put in the MeterSize(DB0273h) register of the meter.
        /// </summary>
        public ushort MeterSize
        {
            get { return meterSize; }
            set { meterSize = value; }
        }

        public uint CalFactor1
        {
            get { return calFactor1; }
            set { calFactor1 = value; }
        }

        public uint CalFactor2
        {
            get { return calFactor2; }
            set { calFactor2 = value; }
        }

        public uint CalFactor3
        {
            get { return calFactor3; }
            set { calFactor3 = value; }
        }

        
        public int ZeroOffset1
        {
            get { return zeroOffset1; }
            set { zeroOffset1 = value; }
        }

        public int ZeroOffset2
        {
            get { return zeroOffset2; }
            set { zeroOffset2 = value; }
        }

        public int ZeroOffset3
        {
            get { return zeroOffset3; }
            set { zeroOffset3 = value; }
        }

        public ushort FirstHitUpdatePeriod
        {
            get { return firstHitUpdatePeriod; }
            set { firstHitUpdatePeriod = value; }
        }

        public ushort FirstHitShift
        {
            get { return firstHitShift; }
            set { firstHitShift = value; }
        }

        public ushort FirstHitPercent1
        {
            get { return firstHitPercent1; }
            set { firstHitPercent1 = value; }
        }

        public ushort FirstHitPercent2
        {
            get { return firstHitPercent2; }
            set { firstHitPercent2 = value; }
        }

        public ushort FirstHitPercent3
        {
            get { return firstHitPercent3; }
            set { firstHitPercent3 = value; }
        }

        public int ToFTempOffset1
        {
            get { return toFTempOffset1; }
            set { toFTempOffset1 = value; }
        }

        public int ToFTempOffset2
        {
            get { return toFTempOffset2; }
            set { toFTempOffset2 = value; }
        }

        public int ToFTempOffset3
        {
            get { return toFTempOffset3; }
            set { toFTempOffset3 = value; }
        }

		/// <summary>
		/// Neither constructor sets Date or DbId, so they stay default(DateTimeOffset) and 0 until
		/// assigned.
		/// </summary>
		public DateTimeOffset Date { get; set; }
		public int DbId { get; set; }

        public CalibrationResult()
        {
			AdditionalLogInfos = new Dictionary<string, string>();
        }

		/// <summary>
		/// Takes the fifteen values in the order the fields are declared and writes each through
		/// its property; because many neighbouring arguments share a type, such as the three ushort
		/// percents, a swapped pair still compiles.
		/// </summary>
		public CalibrationResult(uint roCalFactor1, uint roCalFactor2, uint roCalFactor3, int roZeroOffset1, int roZeroOffset2, 
			int roZeroOffset3, ushort roFirstHitUpdatePeriod, ushort roFirstHitShift, ushort roFirstHitPercent1, 
			ushort roFirstHitPercent2, ushort roFirstHitPercent3, int roToFTempOffset1, int roToFTempOffset2, 
			int roToFTempOffset3, ushort roMeterSize)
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
			// MeterSize is a raw ushort here, and nothing in this class checks it against the 0 to
			// 19 range of the MeterSize enum.
			MeterSize = roMeterSize;

			AdditionalLogInfos = new Dictionary<string, string>();
		}


		/// <summary>
		/// Appends rather than overwrites: if key already holds "x", adding "y" stores "x " +
		/// Environment.NewLine + " y", so repeated entries stack one per line. A null key makes the
		/// Dictionary throw ArgumentNullException.
		/// </summary>
		public void AddAdditionalLog(string key, string value)
		{
			if(AdditionalLogInfos.ContainsKey(key))
			{
				AdditionalLogInfos[key] = AdditionalLogInfos[key] + " " + Environment.NewLine + " " + value;
			}
			else
			{
				AdditionalLogInfos.Add(key, value);
			}
		}
	}
}
