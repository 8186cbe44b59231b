/*
 * Sends a byte message over an RFID link in 21-byte frames, each carrying at most six message
 * bytes, then collects the answer the same way. SpecificPortWrite sends the first chunk through
 * SendDataViaRfid and then drives RfidCommStateMachine until it returns CommunicationFinished or
 * CommunicationFailed. Every step goes through RfidComm, which writes one frame, polls for one
 * 15-byte reply on the calling thread and checks it. Chunk positions, retries, buffers and the
 * answer live in shared fields, so one exchange must finish before the next one starts.
 */
namespace Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Linq;
    using System.Threading;
    using PortCore.EventArguments;
    using CommonCore.Consts;
    using NLog;
    using PortCore;
    using Utils.Crc16Ccitt;
    using Utils.Logging;

    #region RfidSerialPort

    /// <summary>
    /// Result of the last frame exchange. The ...Ok values advance the state machine, and Idle does
    /// nothing. CommunicationFinished and CommunicationFailed end SpecificPortWrite's loop. Every
    /// other value falls to the retry branch.
    /// </summary>
    public enum RfidRxState
    {
        Idle,
        EchoRxProtocolOk,
        /// <summary>
        /// A valid reply received after sending finished, whose first data byte is not
        /// ProtSyncByte. It is retried like an error, so waiting for the answer uses up retries.
        /// </summary>
        WaitRxStartProtocolOk,
        DataRxProtocolOk,
        CommPortError,
        StartSyncError,
        LengthError,
        RetryRequired,
        DataCrcError,
        BccError,
        RxTimeout,
        CommunicationFailed,
        CommunicationFinished
    };

    public class RfidSerialPort : BaseSerialPort
    {
        // general fields
        private const byte RfidFrameStartId = 0x01;
        /// <summary>
        /// 0x12 (18) equals the 21-byte sent frame minus its start byte, this length byte and the
        /// BCC. 0x0C does the same for the 15-byte reply.
        /// </summary>
        private const byte RfidFrameTxLength = 0x12;
        private const byte RfidFrameRxLength = 0x0C;
        private const byte RfidFrameExpectedRxLength = 0x0A;
        private const byte RfidFramePayloadDataMarker = 0x7D;
        private const byte RfidRxModeMarker = 0x7E;
        private const byte RfidFramePollingByte = 0x03;

        // positions in the rx frame
        private const int RfidRxStartSyncPosition = 0x00;
        private const int RfidRxLengthPosition = 0x01;
        private const int RfidRxModePosition = 0x04;
        private const int RfidRxDataPosition = 0x05;
        private const int RfidRxDataMarkerPosition = 0x0B;
        private const int RfidRxCrcLowPosition = 0x0C;
        private const int RfidRxCrcHighPosition = 0x0D;
        private const int RfidRxBccPosition = 0x0E;
        /// <summary>
        /// Number of resends after a bad reply. The counter returns to this value after every good
        /// reply, so each frame gets up to five attempts.
        /// </summary>
        private const int RfidCommRetries = 4;

        #region tx structure

        /// <summary>
        /// Parts of one outgoing frame. PrepareRfidTxBuffer places them as start pattern 0-9,
        /// payload 10-16, CRC 17-18, expected length 19 and BCC 20.
        /// </summary>
        private struct RfidTxProtocol
        {
            public byte[] StartPattern;
            public byte[] PayLoad;
            public UInt16 DataCrc;
            public Byte ExpectedRxBytes;
            public Byte Bcc;
        };

        #endregion tx structure

        /// <summary>
        /// Reused for every frame: PrepareRfidTxBuffer rewrites it in place, and retries resend it
        /// unchanged.
        /// </summary>
        private byte[] _rfidTxBuffer = new byte[RfidTxLength];
        private byte[] _rfidRxBuffer = new byte[RfidRxLength];
        private int _rfidCommRetryCounter = RfidCommRetries;

        // general fields
        private const int RfidStartPatternLength = 10;
        private const int RfidProtAddLength = 3;

        // rx length
        private const int RfidRxLength =
            RfidRxBccPosition
            + sizeof(byte);

        // tx length
        private const int RfidTxLength =
            +sizeof(byte)
            + sizeof(byte)
            + sizeof(byte)
            + sizeof(byte)
            + sizeof(byte)
            + sizeof(byte)
            + sizeof(byte)
            + sizeof(ushort)
            + sizeof(byte)
            + sizeof(byte)
            + RfidStartPatternLength;

        private const int RfidPayLoadLength = 7;
        /// <summary>
        /// Message bytes per frame. RfidPayLoadLength adds the leading 0x7D marker to make seven.
        /// </summary>
        private const int RfidRawPayLoadLength = 6;
        private byte[] _rawTxPayLoad;
        private int _rawRxLength;
        private byte[] _rawRxPayLoad;
        private byte[] _rfidTxPayLoad;
        private int _payLoadTxCounterPosition;
        private int _payLoadRxCounterPosition;

        /// <summary>
        /// True while message chunks remain to be sent. While it is set, every good reply counts as
        /// an echo.
        /// </summary>
        private bool _txIsActive;
        /// <summary>
        /// True until a reply's first data byte equals ProtSyncByte, which marks the start of the
        /// answer.
        /// </summary>
        private bool _waitRawStartSyncPattern;
        private RfidRxState _rfidRxState;

        /// <summary>
        /// Subscribers attach to this override, which RfidCommStateMachine raises once with the
        /// whole reassembled answer.
        /// </summary>
        public override event EventHandler<BasePortDataEventArgs> OnRawRecordReceived;

        private readonly ILogger _logger;
        private int _commCounter;

        public RfidSerialPort(string ident, SerialPort serialPort, TransmitPortSettings setting)
            : base(ident, serialPort, setting)
        {
            _logger = NLogHelper.CreateOrGetMultiLogger(Ident, "", "RfidSerialPort", "COMBase", "BaseSerialPort");
        }

        /// <summary>
        /// Only unsubscribes and never signals the base reading thread. That thread therefore stays
        /// in WaitForData, and RfidComm reads the replies itself.
        /// </summary>
        public override void PhysicalDataReceived(object sender, SerialDataReceivedEventArgs e)
        {            
            GetBaseComport().DataReceived -= PhysicalDataReceived;
        }

        /// <summary>
        /// Blocks the caller until the exchange ends. Each step of the state machine writes and
        /// reads at most one frame.
        /// </summary>
        protected override void SpecificPortWrite(byte[] tx)
        {
            SendDataViaRfid(tx);
            while (true)
            {
                RfidRxState rfidRxState = RfidCommStateMachine();
                if (RfidRxState.CommunicationFinished == rfidRxState || RfidRxState.CommunicationFailed == rfidRxState)
                    break;
            }
        }

        public void SendDataViaRfid(byte[] data)
        {
            // Data shorter than one 6-byte chunk is not sent, and the exchange fails without a
            // retry.
            if (data.Length < RfidRawPayLoadLength)
            {
                _rfidCommRetryCounter = 0;
                _rfidRxState = RfidRxState.CommunicationFailed;
                return;
            }

            // Sized from the retry counter as it stands on entry, before the reset below: 6 × 4 =
            // 24 on a fresh port. CheckRfidRxBuffer replaces it once the answer length is known.
            _rawRxLength = RfidRawPayLoadLength * _rfidCommRetryCounter;
            _rawRxPayLoad = new byte[_rawRxLength];

            _waitRawStartSyncPattern = true;
            _txIsActive = true;

            _rfidCommRetryCounter = RfidCommRetries;
            _payLoadTxCounterPosition = 0;
            _payLoadRxCounterPosition = 0;
            _commCounter = 0;

            _rfidTxPayLoad = new byte[RfidRawPayLoadLength];

            _rawTxPayLoad = data;

            for (int index = 0; index < RfidRawPayLoadLength; index++)
            {
                _rfidTxPayLoad[index] = _rawTxPayLoad[_payLoadTxCounterPosition];
                _payLoadTxCounterPosition++;
            }

            PrepareRfidTxBuffer(ref _rfidTxBuffer, _rfidTxPayLoad);
            
            // Sends the first frame. Its result is the state the state machine starts from.
            _rfidRxState = RfidComm(ref _rfidRxBuffer, _rfidTxBuffer);
        }

        public byte[] GetRfidTxBuffer()
        {
            return _rfidTxBuffer;
        }

        public byte[] GetRfidRxBuffer()
        {
            return _rfidRxBuffer;
        }

        public byte[] GetDecodedDataFromRfid()
        {
            return _rawRxPayLoad;
        }

        public int GetRfidComCounter()
        {
            return _commCounter;
        }

        /// <summary>
        /// Advances the exchange by one step from the state left by the last RfidComm call. Callers
        /// must repeat the call until it returns a terminal state.
        /// </summary>
        public RfidRxState RfidCommStateMachine()
        {
            //restart communication if retryCounter is not 0
            switch (_rfidRxState)
            {
                case RfidRxState.EchoRxProtocolOk:

                    // A null payload makes PrepareRfidTxBuffer send six polling bytes, which is
                    // what happens once sending is done.
                    _rfidTxPayLoad = null;
                    if (_txIsActive)
                    {
                        if (_payLoadTxCounterPosition < _rawTxPayLoad.Length)
                        {
                            int payLoadSize;

                            // Takes six bytes unless fewer remain. For a 14-byte message,
                            // SendDataViaRfid sends bytes 0-5, then this sends 6-11, then 12-13,
                            // and the next echo clears _txIsActive.
                            if ((_payLoadTxCounterPosition + RfidRawPayLoadLength) < _rawTxPayLoad.Length)
                                payLoadSize = RfidRawPayLoadLength;
                            else
                                payLoadSize = _rawTxPayLoad.Length - _payLoadTxCounterPosition;

                            _rfidTxPayLoad = new byte[payLoadSize];

                            for (int index = 0; index < payLoadSize; index++)
                            {
                                if (_payLoadTxCounterPosition >= _rawTxPayLoad.Length)
                                {
                                    continue;
                                }

                                _rfidTxPayLoad[index] = _rawTxPayLoad[_payLoadTxCounterPosition];
                                _payLoadTxCounterPosition++;
                            }
                        }
                        else
                        {
                            // From here every reply is read as answer data, and the polling frame
                            // prepared below is resent for each later request.
                            _txIsActive = false;
                        }
                    }
                    _rfidCommRetryCounter = RfidCommRetries;

                    PrepareRfidTxBuffer(ref _rfidTxBuffer, _rfidTxPayLoad);

                    _rfidRxState = RfidComm(ref _rfidRxBuffer, _rfidTxBuffer);
                   
                    break;

                case RfidRxState.DataRxProtocolOk:

                    // Copies reply bytes 5-10 and skips any past _rawRxLength. With a 9-byte
                    // answer, the first reply fills 0-5 and the second fills 6-8, with the sync
                    // byte at index 0.
                    for (int index = 0; index < RfidRawPayLoadLength; index++)
                    {
                        if (_payLoadRxCounterPosition >= _rawRxLength)
                        {
                            continue;
                        }

                        _rawRxPayLoad[_payLoadRxCounterPosition] = _rfidRxBuffer[index + RfidRxDataPosition];
                        _payLoadRxCounterPosition++;
                    }

                    if (_payLoadRxCounterPosition >= _rawRxLength)
                    {
                        DateTimeOffset receiveTimeStampPc = DateTimeOffset.UtcNow;
                        List<byte> byteListData = _rawRxPayLoad.ToList();
                        OnRawRecordReceived?.Invoke(this, new ListBytePortDataEventArgs(byteListData, receiveTimeStampPc, SyncMarkRecord.NA_NoSync));

                        return _waitRawStartSyncPattern ? RfidRxState.CommunicationFailed : RfidRxState.CommunicationFinished;
                    }
                    
                    _rfidCommRetryCounter = RfidCommRetries;

                    _rfidRxState = RfidComm(ref _rfidRxBuffer, _rfidTxBuffer);
                    break;

                    //Wait for commands
                case RfidRxState.Idle:
                    break;

                // Covers every error state and WaitRxStartProtocolOk. The same frame is resent
                // while retries remain; otherwise the exchange ends as CommunicationFailed.
                default:

                    if (_rfidCommRetryCounter > 0)
                    {
                        _logger.Trace(Ident + " Internal RFID retry");
                        _rfidCommRetryCounter--;
                        _rfidRxState = RfidComm(ref _rfidRxBuffer, _rfidTxBuffer);
                    }
                    else
                    {
                        _rfidRxState = RfidRxState.CommunicationFailed;
                        _logger.Trace(Ident + " Internal RFID communication failed, RFID retry counter exceeded");
                    }
                    break;
            }

            return _rfidRxState;
        }

        /// <summary>
        /// Gives CommPortError if the port is closed or the read falls short, and RxTimeout if 15
        /// bytes never arrive. Otherwise it returns CheckRfidRxBuffer's verdict.
        /// </summary>
        private RfidRxState RfidComm(ref byte[] rxBuffer, byte[] txBuffer)
        {
            RfidRxState rfidRxState = RfidRxState.CommPortError;
            if (!IsOpen())
                return rfidRxState;

            // Discards leftovers, including bytes beyond the 15 read last time, so the reply read
            // below belongs to this frame.
            Clear();
            PhysicalWrite(txBuffer);
            _commCounter++;

            // Polls with 1 ms sleeps, ResponseTimeoutMs / 5 times: 500 ms gives 100 polls.
            int timeoutLoop = PortSettingsForTransmitProtocol.ResponseTimeoutMs / 5;

            while (timeoutLoop-- > 0 && BytesToRead() < RfidRxLength)
            {
                Thread.Sleep(1);
            }

            int position = 0;

            if (RfidRxLength > BytesToRead())
            {
                _logger.Trace(String.Format("{0} Internal RFID read timeout({1}ms)", Ident, PortSettingsForTransmitProtocol.ResponseTimeoutMs));

                return RfidRxState.RxTimeout;
            }

            // BytesToRead reports 0 on a port error, which ends the loop early and yields
            // CommPortError.
            while (BytesToRead() > 0 && position < RfidRxLength)
            {
                rxBuffer[position] = (byte)ReadByte();
                position++;
            }

            if (position != RfidRxLength)
                return rfidRxState;

            rfidRxState = CheckRfidRxBuffer(rxBuffer);

            return rfidRxState;
        }

        /// <summary>
        /// Checks the start byte, the length byte, the 0x7E and 0x7D markers, the BCC and then the
        /// CRC. Only after that do the send and sync flags decide which good state applies.
        /// </summary>
        private RfidRxState CheckRfidRxBuffer(byte[] rfidRxBuffer)
        {
            if (RfidFrameStartId != rfidRxBuffer[RfidRxStartSyncPosition])
                return RfidRxState.StartSyncError;

            if (RfidFrameRxLength != rfidRxBuffer[RfidRxLengthPosition])
                return RfidRxState.LengthError;

            if (RfidRxModeMarker != rfidRxBuffer[RfidRxModePosition] ||
                RfidFramePayloadDataMarker != rfidRxBuffer[RfidRxDataMarkerPosition])
                return RfidRxState.RetryRequired;

            //check BCC
            if (rfidRxBuffer[RfidRxBccPosition] != BuildRfidBcc(rfidRxBuffer))
                return RfidRxState.BccError;

            byte[] dataArray = new byte[RfidPayLoadLength];

            for (int i = 0; i < RfidPayLoadLength; i++)
                dataArray[i] = rfidRxBuffer[i + RfidRxDataPosition];

            // The CRC covers reply bytes 5-11, which are the six data bytes plus the 0x7D marker
            // at byte 11.
            ushort dataCrc = Crc16Ccitt.CalculateLsb0408(dataArray);

            // Rebuilds the stored CRC from high byte 13 and low byte 12: 0x12 and 0x34 give
            // 0x1234.
            ushort rfidDataCrc = rfidRxBuffer[RfidRxCrcHighPosition];
            rfidDataCrc <<= 8;
            rfidDataCrc &= 0xFF00;
            rfidDataCrc += rfidRxBuffer[RfidRxCrcLowPosition];

            //check data CRC
            if (rfidDataCrc != dataCrc)
                return RfidRxState.DataCrcError;

            if (_txIsActive)
                return RfidRxState.EchoRxProtocolOk;

            if (!_waitRawStartSyncPattern)
                return RfidRxState.DataRxProtocolOk;

            if (PortSettingsForTransmitProtocol.ProtSyncByte != _rfidRxBuffer[RfidRxDataPosition])
                return RfidRxState.WaitRxStartProtocolOk;
            
            _waitRawStartSyncPattern = false;

            // The length byte sits at ProtLengthIndex counted from data position 5, and
            // ProtAddLength is added to it. A length byte of 5 with ProtAddLength 4 gives 9.
            _rawRxLength = _rfidRxBuffer[RfidRxDataPosition + (PortSettingsForTransmitProtocol.ProtLengthIndex ?? 0)] + PortSettingsForTransmitProtocol.ProtAddLength;
            _rawRxPayLoad = new byte[_rawRxLength];

            return RfidRxState.DataRxProtocolOk;
        }

        /// <summary>
        /// Up to six payload bytes overwrite the polling bytes after the 0x7D marker, and unused
        /// slots keep 0x03. More than six bytes would not fit the seven-byte PayLoad.
        /// </summary>
        private static void PrepareRfidTxBuffer(ref byte[] rfidTxBuffer, byte[] payLoad)
        {
            RfidTxProtocol rfidTx = new RfidTxProtocol
            {
                StartPattern = new byte[RfidStartPatternLength] { RfidFrameStartId, RfidFrameTxLength, 0xE8, 0x90, 0x00, 0x00, 0x32, 0x00, 0x11, 0x48 },
                PayLoad = new byte[RfidPayLoadLength] { RfidFramePayloadDataMarker, RfidFramePollingByte, RfidFramePollingByte, RfidFramePollingByte, RfidFramePollingByte, RfidFramePollingByte, RfidFramePollingByte }
            };

            int bufferPosition = 0;

            if (payLoad != null)
            {
                for (; bufferPosition < payLoad.Length; bufferPosition++)
                    rfidTx.PayLoad[bufferPosition + 1] = payLoad[bufferPosition];
            }

            rfidTx.ExpectedRxBytes = RfidFrameExpectedRxLength;

            for (bufferPosition = 0; bufferPosition < RfidStartPatternLength; bufferPosition++)
            {
                rfidTxBuffer[bufferPosition] = rfidTx.StartPattern[bufferPosition];
            }

            int payLoadBufferPosition = 0;
            for (; bufferPosition < RfidTxLength - 4; bufferPosition++)
            {
                rfidTxBuffer[bufferPosition] = rfidTx.PayLoad[payLoadBufferPosition];
                payLoadBufferPosition++;
            }

            // The CRC covers only the seven payload bytes and is stored low byte first.
            rfidTx.DataCrc = Crc16Ccitt.CalculateLsb0408(rfidTx.PayLoad);

            rfidTxBuffer[bufferPosition] = (byte)(rfidTx.DataCrc & 0x00FF);
            bufferPosition++;

            rfidTxBuffer[bufferPosition] = (byte)((rfidTx.DataCrc & 0xFF00) >> 8);
            bufferPosition++;

            rfidTxBuffer[bufferPosition] = rfidTx.ExpectedRxBytes;

            rfidTx.Bcc = BuildRfidBcc(rfidTxBuffer);

            bufferPosition++;
            rfidTxBuffer[bufferPosition] = rfidTx.Bcc;
        }

        /// <summary>
        /// XORs bytes 1 through Length − 2, leaving out the start byte and the final BCC slot. That
        /// is bytes 1-19 of a sent frame and 1-13 of a reply.
        /// </summary>
        private static byte BuildRfidBcc(byte[] rfidRawBuffer)
        {
            int dataArrayLength = rfidRawBuffer.Length - 1;
            int bufferPosition = 1;

            byte bcc = rfidRawBuffer[bufferPosition++];
            for (; bufferPosition < dataArrayLength; bufferPosition++)
            {
                bcc ^= rfidRawBuffer[bufferPosition];
            }

            return bcc;
        }
    }

    #endregion RfidSerialPort
}
