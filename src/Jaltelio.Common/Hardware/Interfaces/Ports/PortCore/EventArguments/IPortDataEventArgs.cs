/*
 * Accessors for a port record's payload, receipt timestamp and synchronisation mark;
 * BasePortDataEventArgs implements it, with payloads typed as object.
 */
using System;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;

public interface IPortDataEventArgs
{
    object GetData();
    void SetData(object data);
    DateTimeOffset GetReceivedTime();
    void SetReceivedTime(DateTimeOffset receivedTime);
        
    void SetSyncMarkRecord(SyncMarkRecord syncMarkRecord);
    SyncMarkRecord GetSyncMarkRecord();
}
