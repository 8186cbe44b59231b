/*
 * Queues meter requests, sends them one at a time and matches each reply against the request in
 * flight. CommandToMeter builds register payloads and enqueues RequestRecords; nothing is sent
 * until ProcessRecordList runs. ProcessRecordList dequeues each record, raises OnRecordReadyToSend
 * with the encoded bytes and blocks, polling every 5 ms, until DecodeRecord writes an outcome into
 * the shared _recordInProcess or the deadline passes. DecodeRecord recognises wake-up frames,
 * command mismatches and meter error codes, and raises OnMeterRegisterUpdated on success.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using NLog;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.ProtocolCore;
using Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Consts;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Utils.Logging;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol
{
    /// <summary>
    /// One request's state, written by DecodeRecord while ProcessRecordList polls its Acknowledge.
    /// </summary>
    public class RequestRecord
    {
        /// <summary>
        /// Reply code computed as request plus one: ReadData 0x09 expects 0x0a. The byte cast wraps
        /// 0xFF to 0x00.
        /// </summary>
        public readonly byte ResponseCommand;
        public readonly RegisterDefinition Register;
        /// <summary>
        /// Command byte followed by the payload; it appears only in the SentData log line, while
        /// EncodedRequestData is what reaches the port.
        /// </summary>
        public readonly List<byte> RequestProtocolData;
        public List<byte> EncodedRequestData { get; }
        public RequestAcknowledgeState Acknowledge = RequestAcknowledgeState.Unsent;
        public List<byte> ResponsePayload;
        /// <summary>
        /// Counts attempts and scales the per-attempt timeout. DecodeRecord sets it to -1, so the
        /// retry loop's post-increment brings it back to 0 and that attempt does not count against
        /// RequestRetries.
        /// </summary>
        public int RetryCtr = 0;
        public int WakeupMessageRetryCtr = 0;
        public readonly int ResponseTimeoutMs;
        /// <summary>
        /// The 0xff and 0xffff defaults stand until a reply is decoded; these fields are not reset
        /// between attempts.
        /// </summary>
        public byte ResponseErrorBase = 0xff;
        public byte ResponseErrorReason = 0xff;
        /// <summary>
        /// Reason in the low byte, base in the high byte: base 0x04 with reason 0x01 gives 0x0401.
        /// </summary>
        public ushort ResponseErrorCode = 0xffff;
        /// <summary>
        /// Filled only from MultipleReadDataReply and MultipleWriteDataReply frames.
        /// </summary>
        public ushort ResponseErrorPosition = 0;
        public readonly bool HideDataInLog;
        /// <summary>
        /// When ResponseErrorCode equals this value, both the wait loop and the retry loop in
        /// ProcessRecordList stop at once; the initial 0xffff never matches the default 4.
        /// </summary>
        public readonly ushort SkipRetryErrorCode;

        public RequestRecord(byte command, List<byte> requestProtocolData=null, List<byte> encodedRequestData = null,int responseTimeoutMs =100, RegisterDefinition register = null, bool hideDataInLog = false, ushort skipRetryErrorCode = CommunicationConfig.SkipRetryErrorCode)
        {
            ResponseCommand = (byte)(command + 0x01);
            Register = register;
            RequestProtocolData = requestProtocolData;
            EncodedRequestData = encodedRequestData;
            ResponseTimeoutMs = responseTimeoutMs;
            HideDataInLog = hideDataInLog;
            SkipRetryErrorCode = skipRetryErrorCode;
        }
    }

    public class RequestProtocol : BaseProtocol
    {
        /// <summary>
        /// Single-reply layout: byte 0 reply command, byte 1 error reason, byte 2 error base, data
        /// from byte 3.
        /// </summary>
        private const int ResponseCommandIndex = 0;
        private const int ResponseErrorCodeIndex = 1;
        private const int ResponseDataIndex = 0x03;
        /// <summary>
        /// Multiple-reply layout: error position in bytes 3 and 4, low byte first, data from byte
        /// 5.
        /// </summary>
        private const int ResponseMultiErrorPosition = 0x03;
        private const int ResponseMultiDataIndex = 0x05;

        private const int ErrorCodeReasonIndex = 0x00;
        private const int ErrorCodeBaseIndex = 0x01;

        private const int ResponseMultiHeaderSize = 5;

        private const byte FillByte = 0x00;

        private readonly ILogger _logger;
        /// <summary>
        /// Filled by the Add methods and drained by ProcessRecordList; records needing
        /// authorization go back on its tail.
        /// </summary>
        private readonly ConcurrentQueue<RequestRecord> _recordsSendFifo = new ConcurrentQueue<RequestRecord>();
        /// <summary>
        /// Last record dequeued. It stays set after the queue empties, which is what the final
        /// return of ProcessRecordList and ReorderRecordList rely on.
        /// </summary>
        private RequestRecord _recordInProcess;
        public DateTimeOffset? LastCommTime = null;
        public int AdditionalRetryTimeoutMs;
        /// <summary>
        /// Deadline in ms counted from the current send; DecodeRecord lowers it to at most 500
        /// after a decoding error or a 3-byte frame.
        /// </summary>
        private int _maxTimeOutMs;
        private readonly string _ident;


        #region ========================== EVENTS DELEGATES AND TYPES ===========================================

        public override event EventHandler<BasePortDataEventArgs> OnRecordReadyToSend;
        public override event EventHandler<BaseDataEventArgs> OnRecordIsDecoded;

        /// <summary>
        /// Raised with a null sender and null arguments after a successful reply to a request on
        /// the Password register.
        /// </summary>
        public event EventHandler OnAuthorizationGrant;

        public event EventHandler<RegisterUpdatedEventArgs> OnMeterRegisterUpdated;

        #endregion

        public RequestProtocol(string ident) : base(ident)
        {
            _ident = ident;
            _logger = NLogHelper.CreateOrGetMultiLogger(ident, "", "RequestProtocol", "MeterBase", "MeterBase");
        }

        #region ========================== PUBLIC METHODS =======================================================



        /// <summary>
        /// Sends each queued record until it succeeds, hits its skip code or runs out of retries,
        /// blocking the caller meanwhile. It returns only the last record's Acknowledge, so the
        /// failures of earlier records show only on their own RequestRecord. It returns early on
        /// AuthorizationRequired.
        /// </summary>
        public RequestAcknowledgeState ProcessRecordList()
        {
            _logger.Trace($"{_ident} Entry to ProcessRecordList, FIFO contains ({_recordsSendFifo.Count}) records");
            int recordIndex = 0;

            while (_recordsSendFifo.TryDequeue(out var dequeuedRecord)) // pops it list from FIFO
            {
                recordIndex++;
                _logger.Trace($"{_ident} Record({recordIndex}) - Dequeued from FIFO");
                _recordInProcess = dequeuedRecord;

                if (_recordInProcess == null)
                    return RequestAcknowledgeState.CommandNotAssigned;

                // With RequestRetries 2 the record is sent at RetryCtr 0, 1 and 2; then the test 2
                // < 2 fails, so there are three sends in all.
                do
                {
                    // Reset before each send so the timeout log can tell "no reply" from "a reply
                    // that never reached Ok".
                    _recordInProcess.Acknowledge = RequestAcknowledgeState.NoResponse;
                    _logger.Trace($"{_ident} Record({recordIndex}) - Processing");
                    if (_recordInProcess.RetryCtr > 0)
                    {
                        _logger.Debug($"{_ident} Retry({_recordInProcess.RetryCtr})");
                        _logger.Trace($"{_ident} Record({recordIndex}) - Retry({_recordInProcess.RetryCtr})");
                    }


                    _logger.Debug(_recordInProcess.HideDataInLog
                        ? _ident + " SentData(*****)"
                        : _ident + " SentData(" + BitConverter.ToString(_recordInProcess.RequestProtocolData.ToArray()) + ")");

                    LastCommTime = DateTimeOffset.UtcNow;
                    // Deadline grows by 250 ms per attempt: a timeout of 100 with no additional
                    // time gives 350 ms at RetryCtr 0 and 850 ms at RetryCtr 2.
                    _maxTimeOutMs = _recordInProcess.ResponseTimeoutMs + AdditionalRetryTimeoutMs + (250 * (_recordInProcess.RetryCtr+1));

                    // Sending happens only through this event; with no subscriber nothing goes out
                    // and the attempt runs to its deadline.
                    OnRecordReadyToSend?.Invoke(this, new ListBytePortDataEventArgs(_recordInProcess.EncodedRequestData));

                    var normalTimeCalculationJustStart = DateTimeOffset.UtcNow;
                    int calculatedTime;
                    // Only Ok or the skip error code end the wait early; CommandError, MeterError,
                    // DecodingError and WakeupMessage keep it waiting until the deadline, which
                    // DecodeRecord may shorten.
                    do
                    {
                        Thread.Sleep(5);
                        var normalTimeCalculation = DateTimeOffset.UtcNow - normalTimeCalculationJustStart;
                        //Zero check is done when time is changed via GPS or via normal drift of time. 
                        //If detected, 'justStart' variable is adjusted accordingly
                        if (normalTimeCalculation.TotalMilliseconds < 0)
                        {
                            normalTimeCalculationJustStart = DateTimeOffset.UtcNow;
                        }
                        calculatedTime = (int)normalTimeCalculation.TotalMilliseconds;
                    } while ((_recordInProcess.Acknowledge != RequestAcknowledgeState.Ok) && (_recordInProcess.SkipRetryErrorCode != _recordInProcess.ResponseErrorCode) && _maxTimeOutMs > calculatedTime);

                    // Reached the deadline: NoResponse means nothing arrived, and any other state
                    // means a reply came but never reached Ok.
                    if (!(_maxTimeOutMs > calculatedTime))
                        _logger.Error(_recordInProcess.Acknowledge == RequestAcknowledgeState.NoResponse
                            ? $"{_ident} Response timeout({calculatedTime}ms)"
                            : $"{_ident} Communication delay({calculatedTime}ms)");

                    // Requeues the record at the tail with a fresh retry count when retries are
                    // enabled, then returns at once; the remaining records stay queued for the
                    // next call.
                    if (_recordInProcess.Acknowledge == RequestAcknowledgeState.AuthorizationRequired)
                    {
                        _recordInProcess.RetryCtr = 0;
                        if (GenesisConfig.CommunicationConfig.RequestRetries > 0)
                        {
                            _recordsSendFifo.Enqueue(_recordInProcess);
                        }
                        return _recordInProcess.Acknowledge;
                    }

                } while ((_recordInProcess.Acknowledge != RequestAcknowledgeState.Ok) && (_recordInProcess.RetryCtr++ < GenesisConfig.CommunicationConfig.RequestRetries) && (_recordInProcess.SkipRetryErrorCode != _recordInProcess.ResponseErrorCode));
            }

            return _recordInProcess.Acknowledge;
        }
        /// <summary>
        /// Stores the command byte plus payload for logging, has the transmit protocol encode the
        /// frame, takes the response timeout from its port settings and enqueues the record without
        /// sending it.
        /// </summary>
        private RequestRecord AddRecordToSendFifo(byte cmd, byte[] payload, RegisterDefinition register = null, bool hideDataInLog = false, ushort skipRetryErrorCode = CommunicationConfig.SkipRetryErrorCode)
        {

            var requestList = new List<byte>
            {
                cmd
            };
            requestList.AddRange(payload);

            var transmitProtocol = GetTransmitProtocol();

            var physicalLayerData = transmitProtocol.EncodeDataForPhysicalLayer(_ident,cmd, payload, hideDataInLog);

            var transmitPortSettings = transmitProtocol.GetTransmitPortSettings();

            var recordToSend = new RequestRecord(cmd, requestList, physicalLayerData, transmitPortSettings.ResponseTimeoutMs, register, hideDataInLog, skipRetryErrorCode);

            _recordsSendFifo.Enqueue(recordToSend);

            return recordToSend;
        }

        /// <summary>
        /// Works like AddRecordToSendFifo but uses 0xFF as the command byte, the UI1236 encoder and
        /// the caller's ident. Because 0xFF plus one wraps, the record expects a reply whose
        /// command byte is 0x00.
        /// </summary>
        public RequestRecord AddRecordToSendFifoUI1236(string ident, byte[] payload, RegisterDefinition register = null, bool hideDataInLog = false, ushort skipRetryErrorCode = CommunicationConfig.SkipRetryErrorCode)
        {

            var requestList = new List<byte>
            {
                0xFF
            };
            requestList.AddRange(payload);

            var transmitProtocol = GetTransmitProtocol();

            var physicalLayerData = transmitProtocol.EncodeDataForPhysicalLayerUI1236(ident,payload, hideDataInLog);

            var transmitPortSettings = transmitProtocol.GetTransmitPortSettings();

            var recordToSend = new RequestRecord(0xff, requestList, physicalLayerData, transmitPortSettings.ResponseTimeoutMs, register, hideDataInLog,skipRetryErrorCode);

            _recordsSendFifo.Enqueue(recordToSend);

            return recordToSend;
        }


        /// <summary>
        /// Matches a received frame against _recordInProcess and sets the outcome fields that
        /// ProcessRecordList is polling; frames are dropped while _recordInProcess is null.
        /// </summary>
        public override void DecodeRecord([NotNull] IPortDataEventArgs data)
        {
            if (_recordInProcess == null)
                return;

            // The port data is cast directly to List<byte>, so any other payload type throws here.
            var dataList = GetTransmitProtocol().DecodeDataForLogicLayer(_ident, (List<byte>)data.GetData(), _recordInProcess.HideDataInLog    );

            //if empty means something wrong happened during data decode, even CRC failed. We cannot do anything with that, - reject message
            if (dataList.Count == 0)
            {
                _recordInProcess.Acknowledge = RequestAcknowledgeState.DecodingError;
                _logger.Debug($"{_ident} Message decoding error.");
                // The wait loop keeps running on DecodingError, so this cap ends the attempt at
                // most 500 ms after the send.
                if (_maxTimeOutMs > 500)
                    _maxTimeOutMs = 500;

                return;
            }
            // Every 3-byte frame is treated as a wake-up candidate; one that is not exactly 00 FF
            // FF becomes DecodingError, never a normal reply.
            if (dataList.Count == WakeupMessage.Length)
            {
                bool isWakeupMessageReceived = true;
                for (int i = 0; i < WakeupMessage.Length; i++)
                {
                    if (dataList[i] != WakeupMessage[i])
                        isWakeupMessageReceived = false;
                }
                if (isWakeupMessageReceived)
                {
                    if (RequestAcknowledgeState.Ok != _recordInProcess.Acknowledge)
                        _recordInProcess.Acknowledge = RequestAcknowledgeState.WakeupMessage;
                    if (_recordInProcess.WakeupMessageRetryCtr < 2)
                    {
                        _recordInProcess.WakeupMessageRetryCtr++;
                        _logger.Debug($"{_ident} Wakeup message({_recordInProcess.WakeupMessageRetryCtr}) received");
                        // -1 lets the retry loop's post-increment land on 0, so the first two
                        // wake-up frames of a record do not use up a retry; later ones and other
                        // 3-byte frames do.
                        _recordInProcess.RetryCtr = -1;
                    }
                }
                else
                {
                    _recordInProcess.Acknowledge = RequestAcknowledgeState.DecodingError;
                    _logger.Debug($"{_ident} Message decoding error.");
                }

                if (_maxTimeOutMs > 500)
                    _maxTimeOutMs = 500;
            }
            else
            {
                _logger.Debug(_recordInProcess.HideDataInLog
                    ? _ident + " DecodedRecord(*****)"
                    : _ident + " DecodedRecord(" + BitConverter.ToString(dataList.ToArray()) + ")");
                // Check if data matches a meter's response.

                var meterCommand = dataList[ResponseCommandIndex];

                if (meterCommand == Commands.MultipleReadDataReply || meterCommand == Commands.MultipleWriteDataReply)
                {
                    // Little-endian: bytes 0x02 0x00 give position 2.
                    _recordInProcess.ResponseErrorPosition = (ushort)((dataList[ResponseMultiErrorPosition] & 0xFF) | ((ushort)((dataList[ResponseMultiErrorPosition + 1] << 8) & 0xFF00)));
                }

                _recordInProcess.ResponseErrorBase = dataList[ResponseErrorCodeIndex + ErrorCodeBaseIndex];
                _recordInProcess.ResponseErrorReason = dataList[ResponseErrorCodeIndex + ErrorCodeReasonIndex];
                // A reply 0a 01 04 ... gives reason 0x01, base 0x04 and ResponseErrorCode 0x0401.
                _recordInProcess.ResponseErrorCode = (ushort)(_recordInProcess.ResponseErrorReason | (_recordInProcess.ResponseErrorBase << 8));

                _recordInProcess.ResponsePayload = new List<byte>();
                // MultipleReadDataReply keeps everything after the 5-byte header, ReadDataReply
                // keeps 4 bytes from offset 3, and any other reply leaves the payload empty but
                // not null.
                switch (meterCommand)
                {
                    case Commands.MultipleReadDataReply:
                        _recordInProcess.ResponsePayload.AddRange(dataList.GetRange(ResponseMultiHeaderSize, dataList.Count - ResponseMultiHeaderSize));
                        break;

                    case Commands.ReadDataReply:
                        _recordInProcess.ResponsePayload.AddRange(dataList.GetRange(ResponseDataIndex, 4));
                        break;
                }

                if (_recordInProcess.ResponseCommand != meterCommand)
                {
                    // The state becomes CommandError, but the wait continues, so a matching reply
                    // that arrives later within the deadline can still succeed.
                    _logger.Fatal($"{_ident} Wrong command received({meterCommand:X2})," +
                                  $" expected command({_recordInProcess.ResponseCommand:X2})");
                    _recordInProcess.Acknowledge = RequestAcknowledgeState.CommandError;

                    OnRecordIsDecoded?.Invoke(this,
                        new RequestResponseDataEventArgs { RequestResponseData = dataList });
                }
                else if (_recordInProcess.ResponseErrorReason != 0)
                {
                    // Only a nonzero reason counts as an error; a nonzero base with reason 0 takes
                    // the success branch.
                    _logger.Warn($"{_ident} Error code received(0x{_recordInProcess.ResponseErrorBase:X2}" +
                                 $"{_recordInProcess.ResponseErrorReason:X2})");
                    _recordInProcess.Acknowledge = RequestAcknowledgeState.MeterError;

                    CheckErrorCode();

                    OnRecordIsDecoded?.Invoke(this,
                        new RequestResponseDataEventArgs { RequestResponseData = dataList });
                }
                else
                {
                    // A successful Password reply signals that authorization was granted.
                    if (_recordInProcess.Register?.GetIdent() == Register.Configexchange.Password)
                    {
                        OnAuthorizationGrant?.Invoke(null, null);
                    }
                    // The payload is never null here, so write replies also raise an update
                    // carrying an empty array; a request without a register raises none.
                    if (_recordInProcess.Register != null && _recordInProcess.ResponsePayload != null)
                    {
                        OnMeterRegisterUpdated?.Invoke(this, new RegisterUpdatedEventArgs(_recordInProcess.Register, _recordInProcess.ResponsePayload.ToArray()));
                    }

                    // Set after the events, so their handlers finish before ProcessRecordList sees
                    // Ok and moves on to the next record.
                    _recordInProcess.Acknowledge = RequestAcknowledgeState.Ok;
                    OnRecordIsDecoded?.Invoke(this, new RequestResponseDataEventArgs { RequestResponseData = dataList });
                }
            }
        }

        #region Command methods
        /// <summary>
        /// Frame the meter can send instead of a reply; DecodeRecord compares it by length and
        /// content.
        /// </summary>
        [UsedImplicitly] private static readonly byte[] WakeupMessage =  {0x00, 0xFF, 0xFF};

        /// <summary>
        /// Builds the payload and enqueues a record without sending it, except string registers
        /// read with MultipleReadData, which are read here. With a register the payload is: the
        /// address bytes swapped, a 2-byte unit count for Multiple commands, then the data padded
        /// to 4-byte units. Without a register, only the command byte is sent.
        /// </summary>
        public RequestRecord CommandToMeter(byte command, RegisterDefinition meterRegister = null, byte[] payload = null, int? expectedLength = null, bool hideDataInLog = false, ushort skipRetryErrorCode = CommunicationConfig.SkipRetryErrorCode)
        {
            /* General committing commands to meter procedure used to send requests for reading meter registers*/

            if ((command == Commands.MultipleReadData) && (meterRegister != null) && (meterRegister.DataType == typeof(string)))
            {
                // This is special case, we are reading string directly into response data. 
                // Response length can be over than 4 bytes and this can be complicated to understand registers.
                // To eliminate this issue, we are reading one by one by using REPEAT property on register
                // and combining data in one list to resolve string as whole on meter

                var responseList = new List<byte>();
                // Each pass queues one ReadData and runs ProcessRecordList, which also sends
                // anything queued earlier. Chunks are appended until one contains 0x00: 41 42 43
                // 44 followed by 45 46 00 00 gives 8 bytes. A failed chunk returns chunkRecord without a
                // combined update.
                while (true)
                {
                    var chunkRecord = CommandToMeter(Commands.ReadData, meterRegister, payload, expectedLength, hideDataInLog, skipRetryErrorCode);

                    var acknowledge = ProcessRecordList();

                    if ((acknowledge == RequestAcknowledgeState.Ok) && (chunkRecord?.ResponsePayload != null))
                    {
                        responseList.AddRange(chunkRecord.ResponsePayload);

                        if (!chunkRecord.ResponsePayload.Contains(0x00))
                        {
                            // end of string, 0x00, there can be senario when register is not having any value
                            // and only 0x00 is set and string is empty then
                            continue;
                        }

                        // Replaces the last chunk with the whole string; DecodeRecord has already
                        // raised an update for each chunk.
                        chunkRecord.ResponsePayload = responseList;
                        OnMeterRegisterUpdated?.Invoke(this, new RegisterUpdatedEventArgs(meterRegister, responseList.ToArray()));
                    }

                    return chunkRecord;
                }
            }
            int dataUnitSize = 4;
            if (payload == null)
            {
                payload = new byte[dataUnitSize];

                for (int i = 0; i < dataUnitSize; i++)
                {
                    payload[i] = FillByte;
                }
            }

            var suffix = new List<byte>();
            suffix.AddRange(payload);

            // A 6-byte payload gets 2 fill bytes, making 8.
            if (payload.Length % dataUnitSize != 0)
            {
                for (int i = 0; i < (dataUnitSize - (payload.Length % dataUnitSize)); i++)
                    suffix.Add(FillByte);
            }


            var cmd = new List<byte>();

            if (meterRegister != null)
            {
                var reg = meterRegister.RegisterAddress;
                // Address bytes go out in the reverse of their RegisterAddress order.
                cmd.Add(reg[1]);
                cmd.Add(reg[0]);

                if (command == Commands.MultipleWriteData)
                {
                    // Unit count, low byte first: 8 data bytes give 2, sent as 02 00.
                    var unitCount = ((ushort)(suffix.Count / dataUnitSize));
                    cmd.Add((byte)(unitCount & 0xff));
                    cmd.Add((byte)((unitCount >> 8) & 0xff));
                }
                

                if (command == Commands.MultipleReadData)
                {
                    if (!expectedLength.HasValue)
                    {
                        // 64bit value possible length is 8 bytes
                        if (meterRegister.DataType == typeof(ulong) || meterRegister.DataType == typeof(long))
                        {
                            expectedLength = 8;
                        }
                        else
                        {
                            // max length for every other value is 6 * 4 = 24 bytes
                            expectedLength = 6 * 4;
                        }
                    }
                    // Rounds up: an expected length of 10 gives 2 + 1 = 3 units. The padded
                    // payload is still appended after the count.
                    var unitCount = (ushort)(expectedLength.Value / dataUnitSize);
                    if ((expectedLength % dataUnitSize) != 0) unitCount++;
                    cmd.Add((byte)(unitCount & 0xff));
                    cmd.Add((byte)(unitCount >> 8 & 0xff));
                    // unitCount =  unit count to read only.
                    // expectedLength = calculated expected response size
                }

                cmd.AddRange(suffix);
            }

            var recordAdded = AddRecordToSendFifo(command ,cmd.ToArray(), meterRegister,hideDataInLog, skipRetryErrorCode);
            return recordAdded;
        }

        private void CheckErrorCode()
        {
            // Base 0x04 with reason 0x00, 0x01 or 0x02 becomes AuthorizationRequired, which makes
            // ProcessRecordList requeue the record and return; every other error stays MeterError.
            if (_recordInProcess.ResponseErrorBase == (byte)ConfigExErrors.Base)
            {
                if ((_recordInProcess.ResponseErrorReason == (byte)ConfigExErrors.AuthenticationFail || _recordInProcess.ResponseErrorReason == (byte)ConfigExErrors.AccessDenied)
                   || _recordInProcess.ResponseErrorReason == (byte)ConfigExErrors.LockedOut)
                {
                    _recordInProcess.Acknowledge = RequestAcknowledgeState.AuthorizationRequired;
                }
            }
        }

        /// <summary>
        /// Reorders record that is FIFO to first record in queue list when message is sent to meter, response is received or discarded
        /// </summary>
        /// <param name="topRegister"></param>
        public void ReorderRecordList(string topRegister)
        {
            // Puts the current record back on the tail, then rotates the queue up to Count times
            // until the head's register ident equals topRegister exactly, keeping the cyclic order
            // of the others. With no match, the rotations bring the queue back to its starting
            // order. Every entry needs a register, because GetIdent is called on each.
            _recordsSendFifo.Enqueue(_recordInProcess);

            for (int i = 0; i < _recordsSendFifo.Count; i++)
            {
                _recordsSendFifo.TryPeek(out var val);
                if (val == null || val.Register.GetIdent() == topRegister )
                {
                    break;
                }

                _recordsSendFifo.TryDequeue(out val);
                _recordsSendFifo.Enqueue(val);
            }
        }


        public bool ContainsRegisterIdent(string registerName)
        {
            // Checks a snapshot of the queue and ignores case under the current culture, unlike
            // the exact comparison in ReorderRecordList.
            return _recordsSendFifo.Any(
                r => string.Equals(r.Register.GetIdent(), registerName, StringComparison.CurrentCultureIgnoreCase));
        }
        #endregion
        #endregion ======================================================================================================

    }
}
