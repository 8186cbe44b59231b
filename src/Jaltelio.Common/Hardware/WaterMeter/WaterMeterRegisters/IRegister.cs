/*
 * Defines a register that exposes a string identifier and can be compared with other objects for
 * ordering.
 */
using System;

namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters
{
    public interface IRegister : IComparable
    {
        string GetIdent();
    }
}
