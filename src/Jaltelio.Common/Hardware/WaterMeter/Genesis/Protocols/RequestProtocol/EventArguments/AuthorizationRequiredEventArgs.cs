/*
 * Event data carrying the RequestRecord that needs authorization, or null when none is given.
 */
using System;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.EventArguments
{
    public class AuthorizationRequiredEventArgs : EventArgs
    {
        public RequestRecord Command;

        public AuthorizationRequiredEventArgs(RequestRecord command = null)
        {
            Command = command;
        }


    }
}
