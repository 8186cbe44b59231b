/*
 * Pairs a meter type with this object; the type is set once in the constructor and cannot be
 * reassigned.
 */
using System;

namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters
{
    public class MeterTypeRegisters
    {
        public readonly Type MeterType;

        public MeterTypeRegisters(Type meterType)
        {
            MeterType = meterType;
        }
    }
}
