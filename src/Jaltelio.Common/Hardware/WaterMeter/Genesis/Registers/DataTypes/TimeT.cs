/*
 * Converts between DateTime and meter timestamps counted in whole seconds from midnight at the
 * start of 2000. A single DateTimeUtc holds the state, and every setter or conversion overwrites
 * it.
 */
using System;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes
{
    public class TimeT
    {
        /// <summary>
        /// Its DateTimeKind is Unspecified. Subtraction ignores Kind, so any DateTime passed in is
        /// treated as already UTC.
        /// </summary>
        private static readonly DateTime _fixedDateTime2000 = new DateTime(2000, 1, 1, 0, 0, 0);
        
        public TimeT()
        {
            DateTimeUtc = DateTime.UtcNow;
        }

        public int SecondsSince2000
        {
            get
            {
                return UtcToSecondsSince2000();
            }
            set
            {
                // A negative value gives a time before 2000.
                TimeSpan time = TimeSpan.FromSeconds(value);
                DateTimeUtc = _fixedDateTime2000.Add(time);
            }
        }

        public int UtcNowToSecondsSince2000
        {
            get
            {
                // Reading this property also overwrites DateTimeUtc with the current time.
                DateTimeUtc = DateTime.UtcNow;
                return UtcToSecondsSince2000();
            }
        }

        private int UtcToSecondsSince2000() 
	    {
            // Convert.ToInt32 rounds fractional seconds to the nearest even value, so 1.5 becomes
            // 2. It throws OverflowException for times about 68 years or more after 2000.
            return Convert.ToInt32((DateTimeUtc - _fixedDateTime2000).TotalSeconds);
	    }

        public int UtcAnyToSecondsSince2000(DateTime dateTimeUtc)
        {
                
            try
            {
                // Earlier times are clamped, so they return 0. On overflow the catch also returns
                // 0, but DateTimeUtc keeps the given time.
                DateTimeUtc = dateTimeUtc < _fixedDateTime2000 ? _fixedDateTime2000 : dateTimeUtc;
                return UtcToSecondsSince2000();
            }
            catch (Exception)
            {
                return 0;
            }
                
        }

        public DateTime DateTimeUtc { get; private set; }

        public override string ToString()
        {
            return string.Format("{0:yyyy-MM-dd HH:mm:ss} UTC", DateTimeUtc);
        }
    }
}
