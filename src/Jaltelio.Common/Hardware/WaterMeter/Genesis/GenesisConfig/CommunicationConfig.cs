/*
 * Fixed timing and retry limits are kept as constants, plus one retry count held in a static
 * field, so the whole process shares a single value.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig
{
    public static partial class CommunicationConfig
    {
        public const int ResponseTimeoutMs = 250;

        public const int BusyTimeoutMs = 500;
    }
}
