/*
 * The radio settings an order gives a meter: its serial number and radio address, the encryption
 * key, and the frequency offset, power levels and antenna impedance codes its radio test found.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages
{
    public class RadioConfigurationParams
    {
        public string PcbId { get; set; }
        public uint SerialNumber { get; set; }
        public uint RadioAddress { get; set; }
        public short? FrqOffset { get; set; }
        public byte[] EncryptionKey { get; set; }
        public uint PowerLevel { get; set; }
        public uint PowerLevelOption { get; set; }
        public uint ImpedanceCodeNew { get; set; }
        public uint ImpedanceCodeOption { get; set; }
    }
}
