/*
 * Outcome states a RequestRecord's Acknowledge passes through while ProcessRecordList sends it and
 * DecodeRecord interprets the meter's reply.
 */
using JetBrains.Annotations;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Consts
{
    // ReSharper disable once InconsistentNaming
    public enum RequestAcknowledgeState
    {
        CommandNotAssigned,
        Unsent,
        NoResponse,
        CommandError,
        AuthorizationRequired,
        MeterError,
        DecodingError,
        WakeupMessage,

        [UsedImplicitly]
        Ok,

        ACKNOWLEDGE = Ok,
        UNAUTHORIZED = AuthorizationRequired,
        TIMEOUT = NoResponse,
        REJECT = CommandError,

    }
}
