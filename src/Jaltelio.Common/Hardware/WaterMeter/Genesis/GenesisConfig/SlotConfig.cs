/*
 * Ties a slot number to its request and streaming ports and its meter kind.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig
{
    public class SlotConfig
    {
        public int Slot { get; set; }
        public PortConfig Request { get; set; }
        public PortConfig Streaming { get; set; }
        public SlotType Type { get; set; }
    }
    public enum SlotType
    {
        DutMeter,
        TemperatureMeter,
        /// <summary>
        /// WT is another name for the TemperatureMeter value.
        /// </summary>
        WT = TemperatureMeter
    }
}
