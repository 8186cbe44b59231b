// ReSharper disable InconsistentNaming
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Consts
{
    public enum ConfigExErrors
    {
        /// <summary>
        /// Error base byte for configuration-exchange errors; CheckErrorCode compares
        /// ResponseErrorBase with this value.
        /// </summary>
        Base = 0x04,

        /// <summary>
        /// Reason bytes under that base. Reasons 0x00, 0x01 and 0x02 make CheckErrorCode ask for
        /// authorization. InUse has the same value, 0x04, as Base.
        /// </summary>
        LockedOut = 0x00,
        AuthenticationFail = 0x01,
        AccessDenied = 0x02,
        UnknownParameter = 0x03,
        InUse = 0x04,
        SizesDoesNotMatch = 0x05,
        CantReadCfgFile = 0x06,
        UserNotKnown = 0x07,
        CantCreateCfgFile = 0x08,
        StoringFailed = 0x09,
        StoreCorrupt = 0x0a,
        ExpectedWrite = 0x0b,
        ExpectedRead = 0x0c,
        StopCycling = 0x0d,
        TooManyOpen = 0x0e,
        NeverOpened = 0x0f,

        FileProtected = 0x1f,

        PartialRecall = 0x2f,

        DefaultPasswordUsed = 0x3f,

    }
}
