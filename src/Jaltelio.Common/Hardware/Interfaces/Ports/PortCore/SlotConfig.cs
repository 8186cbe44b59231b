/*
 * Pairs a slot number with its request and streaming port configurations and meter kind.
 */
namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;

public class SlotConfig
{
    public int Slot { get; set; }

    public PortConfig Request { get; set; }
    public PortConfig Streaming { get; set; }

    public SlotType Type { get; set; }
}
