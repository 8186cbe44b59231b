/*
 * Contract for a meter that accepts a list of register definitions and loads its configuration
 * from a location string.
 */
using System.Collections.Generic;

namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters
{
    public interface IWaterMeterWithRegisters
    {
        void SetConfigRegisterDefinitions(List<IRegister> allRegisters);

        void LoadConfiguration(string location);
    }
}
