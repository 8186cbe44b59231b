/*
 * Exception for request-protocol failures that can hold the command and the received data as
 * untyped objects. The constructors set only the message, command and received data;
 * HighLevelErrorCode and ConfigExErrorCode stay null unless assigned directly.
 */
using System;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Exceptions
{
    public class RequestProtocolException : Exception
    {
        public object Command;
        public object ReceivedData;
        public int? HighLevelErrorCode;
        public int? ConfigExErrorCode;

        public RequestProtocolException(string message) : base(message)
        {
        }

        public RequestProtocolException(string message, object command) : base(message)
        {
            Command = command;
            ReceivedData = null;
        }
        public RequestProtocolException(string message, object command, object receivedData) : base(message)
        {
            Command = command;
            ReceivedData = receivedData;
        }


    }
}
