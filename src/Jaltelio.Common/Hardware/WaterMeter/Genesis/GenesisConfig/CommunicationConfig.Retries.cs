namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig
{
    /// <summary>
    /// Compile-time constants are copied into calling assemblies, so changing one needs those
    /// assemblies rebuilt; only RequestRetries can change at run time.
    /// </summary>
    public static partial class CommunicationConfig
    {
        /// <summary>
        /// Error code which are skip retries from the ICB's side
        /// </summary>
        public const ushort SkipRetryErrorCode = 4;

        /// <summary>
        /// Default number of attempts for a successful data request.
        /// </summary>
        public const int DefaultRequestRetries = 2;

        /// <summary>
        /// Maximum number of attempts for a successful data request.
        /// Enforced while assigning to 'RequestRetries'.
        /// </summary>
        public const int MaxRequestRetries = 6;

        /// <summary>
        /// Time delay in milliseconds between the firing of the forward-going records
        /// for efficient (backpressure drop mitigating) streaming.
        ///
        /// If back pressure experienced by the streaming pipeline closer to the timing reference
        /// in the cascade from the meter, the delay should be incrementally increased.
        /// </summary>
        public const int InterRecordSendDelayMs = 5;

        /// <summary>
        /// USB protocol timeout (3 minutes) that causes breaky reporting on the measurement.
        /// </summary>
        public const int KeepSessionTimeS = 180;

        /// <summary>
        /// Defines time between measurement register updates.
        /// </summary>
        public const int MeasurementUpdateTimeS = 10;

        /// <summary>
        /// Clamped only from above: a value over MaxRequestRetries is stored as MaxRequestRetries,
        /// so assigning 10 reads back 6. Values at or below the limit are stored as given.
        /// </summary>
        public static int RequestRetries
        {
            get => _requestRetries;
            set => _requestRetries = value > MaxRequestRetries ? MaxRequestRetries : value;
        }

        /// <summary>
        /// Starts at DefaultRequestRetries (2) until a caller assigns. Being static, one value is
        /// shared by every user of this class, so a change affects all requests.
        /// </summary>
        private static int _requestRetries = DefaultRequestRetries;
    }
}
