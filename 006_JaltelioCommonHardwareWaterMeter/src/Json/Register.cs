using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.Json
{
}
