/*
 * Distinguishes the kind of meter in a slot; SlotConfig.Type uses it.
 */
namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;

public enum SlotType
{
    DutMeter = 0,
    TemperatureMeter = 1
}
