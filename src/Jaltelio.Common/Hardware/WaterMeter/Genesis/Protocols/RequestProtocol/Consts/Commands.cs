// ReSharper disable InconsistentNaming

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Consts
{
    /// <summary>
    /// Request codes are odd and each reply code is its request plus one, which is how
    /// RequestRecord derives ResponseCommand; Nop has no reply code.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// ReadData replies carry one 4-byte unit; the Multiple forms carry a unit count and have a
        /// 5-byte reply header.
        /// </summary>
        public const byte
            Nop = 0x00,

            QueryCaps = 0x01,
            QueryCapsReply = 0x02,
            SetCaps = 0x03,
            SetCapsReply = 0x04,

            Train = 0x05,
            TrainReply = 0x06,
            RepeatLast = 0x07,
            RepeatLastReply = 0x08,

            ReadData = 0x09,
            ReadDataReply = 0x0a,
            WriteData = 0x0b,
            WriteDataReply = 0x0c,
            MultipleReadData = 0x0d,
            MultipleReadDataReply = 0x0e,
            MultipleWriteData = 0x0f,
            MultipleWriteDataReply = 0x10,

            SetLevel = 0x11,
            SetLevelReply = 0x12;
    }
}
