/*
 * Fixed timing and retry limits are kept as constants, plus one retry count held in a static
 * field, so the whole process shares a single value.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig
{
    public static class CommunicationConfig
    {
        public const ushort SkipRetryErrorCode = 4;

        public const int DefaultRequestRetries = 2;

        public const int MaxRequestRetries = 6;

        public const int InterRecordSendDelayMs = 5;

        public const int ResponseTimeoutMs = 250;

        public const int BusyTimeoutMs = 500;

        public const int KeepSessionTimeS = 180;

        public const int MeasurementUpdateTimeS = 10;

        public static int RequestRetries
        {
            get
            {
                return _requestRetries;
            }
            set
            {
                // Values above MaxRequestRetries are capped, so 9 becomes 6, while values at or
                // below it, including zero or negatives, are stored unchanged.
                _requestRetries = value > MaxRequestRetries ? MaxRequestRetries : value;
            }
        }

        private static int _requestRetries = DefaultRequestRetries;
    }
}
