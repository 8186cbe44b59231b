namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.Json
{
}
