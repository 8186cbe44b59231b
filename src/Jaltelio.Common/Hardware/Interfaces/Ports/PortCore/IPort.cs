/*
 * Common contract for a device port: open, write bytes, clear and dispose it, and publish received
 * and sent records as events carrying BasePortDataEventArgs.
 */
using System;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;

public interface IPort
{
    event EventHandler<BasePortDataEventArgs> OnRawRecordReceived;
    event EventHandler<BasePortDataEventArgs> OnRawRecordSendOut;
    void SynchronizeReceiveBuffer(SyncMarkRecord syncMarkRecord);
    void Open();
    void Dispose();
    bool IsOpen();
    void PortWrite(byte[] data);
    void Clear();
    string GetPortName();
}
