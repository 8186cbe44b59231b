/*
 * Tests the request protocol on top of the UART transmit protocol, UART framing, the RFID port's
 * state machine and the streaming line decoder. Exchange plays the meter for a single request. It
 * hooks the protocol's send event, decodes each outgoing frame and encodes a reply whose command
 * is one above the request's (or a given one). It then feeds that reply back into the decoding
 * buffer while ProcessRecordList runs. A reply's data starts with two status bytes, low byte
 * first, followed by the register data.
 */
using System;
using System.Collections.Generic;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts;
using Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Consts;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.StreamingProtocol;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Xunit;

namespace Jaltelio.Common.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// App address 3 and register address 27 are the two address bytes the request carries
        /// after the command.
        /// </summary>
        private static readonly RegisterDefinition SampleRate = new RegisterDefinition
            { AppName = "GENESISFLOW", RegisterName = "SampleRate", AppAddress = 3, RegAddressInApp = 27, DataType = typeof(byte) };

        /// <summary>Answers every request the protocol sends with the given reason, base and data (or with the given reply command).</summary>
        private static RequestAcknowledgeState Exchange(byte[] replyAfterCommand, out RequestRecord record, out byte[] update, bool withRegister = true, byte? replyCommand = null)
        {
            // Only the request protocol is disposed by the using block; the transmit protocol is a
            // plain object shared by the handler.
            var transmit = new UartTransmitProtocol("test");
            byte[] updated = null;
            using (var protocol = new RequestProtocol("test"))
            {
                protocol.SetTransmitProtocol(transmit);
                // updated stays null unless the protocol raises a register update, which lets
                // tests show that errors and register-less commands update nothing.
                protocol.OnMeterRegisterUpdated += (s, e) => updated = e.Value;
                // With no reply data no handler is attached, so nothing answers and the request
                // ends as NoResponse.
                if (replyAfterCommand != null)
                    protocol.OnRecordReadyToSend += (s, e) =>
                    {
                        // The event data is the framed byte list. Decoding strips the frame,
                        // leaving the command byte at index 0 followed by its data.
                        var request = transmit.DecodeDataForLogicLayer("test", (List<byte>)e.GetData(), false);
                        var reply = transmit.EncodeDataForPhysicalLayer("test", replyCommand ?? (byte)(request[0] + 1), replyAfterCommand, false);
                        // The reply is fed back from inside the send handler, on the thread that
                        // raised the event.
                        protocol.FillDecodingBuffer(new ListBytePortDataEventArgs(reply));
                    };
                // CommandToMeter only queues the record; its response fields are filled while
                // ProcessRecordList runs, so they are read afterwards.
                record = protocol.CommandToMeter(Commands.ReadData, withRegister ? SampleRate : null);
                var state = protocol.ProcessRecordList();
                update = updated;
                return state;
            }
        }

        [Fact]
        public void ReadReplyBecomesTheRegisterValue()
        {
            // Status bytes 0,0 give Ok. The four bytes after them become both the record's payload
            // and the register update.
            Assert.Equal(RequestAcknowledgeState.Ok, Exchange(new byte[] { 0, 0, 10, 0, 0, 0 }, out var record, out var update));
            Assert.Equal(new byte[] { 10, 0, 0, 0 }, record.ResponsePayload);
            Assert.Equal(new byte[] { 10, 0, 0, 0 }, update);
            // the request carried the register address, high byte first, and a zero data unit
            Assert.Equal(new byte[] { Commands.ReadData, 27, 3, 0, 0, 0, 0 }, record.RequestProtocolData.ToArray());
        }

        [Fact]
        public void MeterErrorAndMissingReplyGiveTheirStates()
        {
            // Status bytes 3,1 are read low byte first: 3 + 1×256 = 0x0103, which gives MeterError
            // and no register update.
            Assert.Equal(RequestAcknowledgeState.MeterError, Exchange(new byte[] { 3, 1, 0, 0, 0, 0 }, out var record, out var update));
            Assert.Equal(0x0103, record.ResponseErrorCode);
            Assert.Null(update);
            // Status bytes 1,4 map to AuthorizationRequired.
            Assert.Equal(RequestAcknowledgeState.AuthorizationRequired, Exchange(new byte[] { 1, 4, 0, 0, 0, 0 }, out _, out _));
            Assert.Equal(RequestAcknowledgeState.NoResponse, Exchange(null, out _, out _));
        }

        [Fact]
        public void ReplyWithoutRegisterAndRepeatedWakeupsEndTheRequest()
        {
            // a command sent without a register is answered
            Assert.Equal(RequestAcknowledgeState.Ok, Exchange(new byte[] { 0, 0, 1, 0, 0, 0 }, out _, out var update, withRegister: false));
            // With no register in the request there is nothing to update, so update stays null
            // although the state is Ok.
            Assert.Null(update);
            // a line that answers every send with a wake-up frame uses up the retries
            var wakeups = System.Threading.Tasks.Task.Run(() => Exchange(new byte[] { 0xFF, 0xFF }, out _, out _, replyCommand: 0x00));
            Assert.True(wakeups.Wait(15000));
            Assert.Equal(RequestAcknowledgeState.WakeupMessage, wakeups.Result);
        }

        [Fact]
        public void RfidPortFailsDataShorterThanOneChunk()
        {
            var settings = new RfidTransmitProtocol("t").GetTransmitPortSettings();
            var port = new RfidSerialPort("rfid test", new System.IO.Ports.SerialPort(), settings);
            // The port is never opened; three bytes of data alone drive the state machine.
            port.SendDataViaRfid(new byte[] { 1, 2, 3 });
            Assert.Equal(RfidRxState.CommunicationFailed, port.RfidCommStateMachine());
        }

        [Fact]
        public void UartFrameIsCheckedOnTheWayBack()
        {
            var transmit = new UartTransmitProtocol("test");
            // A frame starts with the sync byte. The byte at ProtLengthIndex plus ProtAddLength
            // equals the full frame length.
            var frame = transmit.EncodeDataForPhysicalLayer("t", 0x0B, new byte[] { 1, 2, 3, 4 }, false);
            var settings = transmit.GetTransmitPortSettings();
            Assert.Equal(settings.ProtSyncByte, frame[0]);
            Assert.Equal(frame.Count, frame[settings.ProtLengthIndex.Value] + settings.ProtAddLength);
            Assert.Equal(new byte[] { 0x0B, 1, 2, 3, 4 }, transmit.DecodeDataForLogicLayer("t", frame, false));
            // Flipping every bit of one byte inside the frame fails the frame check, and decoding
            // then returns an empty list instead of throwing.
            frame[3] ^= 0xFF;
            Assert.Empty(transmit.DecodeDataForLogicLayer("t", frame, false));
            transmit.SetResponseTimeout(5000);
            Assert.Equal(5000, transmit.GetTransmitPortSettings().ResponseTimeoutMs);
            // SetDefaultResponseTimeout brings back the value the settings held before
            // SetResponseTimeout(5000).
            transmit.SetDefaultResponseTimeout();
            Assert.Equal(settings.ResponseTimeoutMs, transmit.GetTransmitPortSettings().ResponseTimeoutMs);
        }

        [Fact]
        public void StreamingDecoderReadsEachTag()
        {
            // A line is a tag such as "@f", space-separated hex fields and a final CRC field. A
            // new decoder is used per tag.
            var f = new StreamingDecoder();
            // The fields 000F4240 (1 000 000) and 00010000 (65 536) decode to 1.0 for both volume
            // and time.
            Assert.True(f.DecodeMsg("@f 000F4240 00010000 E6E8"));
            Assert.Equal(1.0, f.DataFlowTest.VolumeCm, 9);
            Assert.Equal(1.0, f.DataFlowTest.TimeS, 9);

            var g = new StreamingDecoder();
            Assert.True(g.DecodeMsg("@g 0 1 00001000 00000400 40000000 400 1999 01000000 01000000 80 80 A00 7 00010000 41FE"));
            Assert.Equal(20.0, g.DataCalib.TemperatureDegC, 9);
            Assert.Equal(1.048576, g.DataCalib.VolumeCm, 9);
            Assert.Equal(1, g.DataCalib.Validation);

            var h = new StreamingDecoder();
            Assert.True(h.DecodeMsg("@h 1 0 00100000 00000400 00001000 40000000 400 1999 01000000 01000000 A00 7 00010000 0957"));
            Assert.Equal(1, h.DataCalib.Channel);
            Assert.Equal(0x100000, h.DataCalib.RawTotalTimeOfFlight);

            var m = new StreamingDecoder();
            Assert.True(m.DecodeMsg("@m 1 0 4000 00001000 00000800 3802"));
            Assert.Equal(50.0, m.DataBendDetectTest.CorrectionFactor_percent, 9);
        }

        [Fact]
        public void StreamingLineWithBadCrcIsDropped()
        {
            var dropping = new StreamingDecoder();
            // Only the last CRC digit differs from the line accepted above (E6E9 instead of E6E8).
            // The default decoder then leaves DataFlowTest null.
            Assert.False(dropping.DecodeMsg("@f 000F4240 00010000 E6E9"));
            Assert.Null(dropping.DataFlowTest);

            // a record already handed out keeps its values when a later line of its type fails
            var published = new StreamingDecoder();
            Assert.True(published.DecodeMsg("@g 0 1 00001000 00000400 40000000 400 1999 01000000 01000000 80 80 A00 7 00010000 41FE"));
            // Keeps the record handed out before the failing line arrives.
            var first = published.DataCalib;
            Assert.False(published.DecodeMsg("@g 0 1 00001000 00000400 40000000 400 1999 01000000 01000000 80 80 A00 7 00010000 41FF"));
            // The failed line does not mark the earlier record invalid.
            Assert.True(first.IsValid);

            // Built with false, the decoder keeps a record after a failed line, marked invalid,
            // instead of setting it to null.
            var keeping = new StreamingDecoder(false);
            Assert.False(keeping.DecodeMsg("@f 000F4240 00010000 E6E9"));
            Assert.False(keeping.DataFlowTest.IsValid);
        }
    }
}
