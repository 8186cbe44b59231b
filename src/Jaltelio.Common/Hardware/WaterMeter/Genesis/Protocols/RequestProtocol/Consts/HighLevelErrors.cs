/*
 * Reason codes reported under error base 0x05 for link-level faults such as CRC failure, framing,
 * overflow and unrecognised commands; Base holds the base byte itself.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Consts
{
    // ReSharper disable InconsistentNaming
    public enum HighLevelErrors
    {
        Base = 0x05,
        PayloadCount = 0x00,
        InvalidSubReason = 0x01,
        InvalidBaudrate = 0x02,
        InvalidBufferSize = 0x03,
        CrcFailure = 0x04,
        UnrecognizedCmd = 0x05,
        Framing = 0x06,
        Overflow = 0x07,
        PacketTimeout = 0x08,
        InvalidEscape = 0x09,
        UnknownParameter = 0x0a,
        TrainingFailed = 0x0b,
        NoBreak = 0x0c
    }
}
