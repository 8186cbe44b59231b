namespace Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts
{
    using PortCore.EventArguments;
    using CommonCore.Consts;
    using NLog;
    using PortCore;
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Threading;
    using CommonCore.ThreadWatcher;
    using Utils.Logging;

    /// <summary>
    /// Base for instrument serial ports: one background thread reads records after the DataReceived
    /// callback wakes it, and subclasses change only how bytes are written.
    /// </summary>
    public abstract class BaseSerialPort : IPort, IDisposable
    {
        private ILogger _byteDataLogger;
        private ILogger _asciiDataLogger;

        private readonly Thread _receiveThread;
        /// <summary>
        /// Handoff between the DataReceived callback (or Dispose) and the reading thread; each Set
        /// releases exactly one WaitOne.
        /// </summary>
        private readonly AutoResetEvent _onSyncReceiveThread = new AutoResetEvent(false);
        private readonly CancellationTokenSource _receiveToken = new CancellationTokenSource();
        /// <summary>
        /// Read timeout set once the first byte arrives; a gap longer than this between bytes ends
        /// the record with a TimeoutException.
        /// </summary>
        private const int InterByteReadDelayMs = 50;

        public bool RecordStreamingRawData = false;

        private readonly SerialPort _serialPort;
        private DateTimeOffset   _receiveTimeStampPc;
        protected TransmitPortSettings PortSettingsForTransmitProtocol;
        public string Ident;
        /// <summary>
        /// Mark applied to the next record the reading thread takes; set from other threads through
        /// SynchronizeReceiveBuffer.
        /// </summary>
        private SyncMarkRecord _syncMarkRecord;

        /// <summary>
        /// Event for raising received, unmodified records in StringObjects
        /// </summary>
        public virtual event EventHandler<BasePortDataEventArgs> OnRawRecordReceived;
        /// <summary>
        /// Event for raising transmitted, unmodified records in StringObjects
        /// </summary>
        public virtual event EventHandler<BasePortDataEventArgs> OnRawRecordSendOut;

        public string GetPortName()
        {
            return _serialPort.PortName;
        }

        protected BaseSerialPort(string ident, SerialPort serialPort, TransmitPortSettings setting)
        {
            Ident         = ident;
            _serialPort = serialPort;
            // The baud rate comes from the settings and overrides whatever the passed port had.
            _serialPort.BaudRate = (int) setting.BaudRate;
            PortSettingsForTransmitProtocol = setting;
            // The thread is created here but started only in Open, and a Thread can be started
            // only once, so Open must not be called twice on one instance.
            _receiveThread = new Thread(ReadingThreadLoop) { Name = Ident + " Reading thread" };
            _asciiDataLogger = NLogHelper.CreateOrGetMultiLogger(Ident, "", "LedRawData", "TargetLedRawDataBase", "LedRawDataBase");
            _byteDataLogger = NLogHelper.CreateOrGetMultiLogger(Ident, "", "UartSerialPort", "COMBase", "BaseSerialPort");
        }
        /// <summary>
        /// Re-resolves both loggers, e.g. after the logging configuration has changed.
        /// </summary>
        public void RefreshLogger()
        {
            _asciiDataLogger = NLogHelper.CreateOrGetMultiLogger(Ident, "", "LedRawData", "TargetLedRawDataBase", "LedRawDataBase");
            _byteDataLogger = NLogHelper.CreateOrGetMultiLogger(Ident, "", "UartSerialPort", "COMBase", "BaseSerialPort");
        }

        /// <summary>
        /// Returns 0 when the port throws (closed or gone), so callers polling this treat a failed
        /// port as having no data.
        /// </summary>
        protected int BytesToRead()
        {
            try
            {
                return _serialPort.BytesToRead;
            }
            catch (Exception ex)
            {
                _byteDataLogger.Error(ex);
                return 0;
            }
        }

        /// <summary>
        /// On failure returns 0, which callers cannot tell apart from a received zero byte.
        /// </summary>
        protected int ReadByte()
        {
            try
            {
                return _serialPort.ReadByte();
            }
            catch (Exception ex)
            {
                _byteDataLogger.Error(ex);
                return 0;
            }
        }

        /// <summary>
        /// Every failure from a subclass write is rethrown wrapped, with Ident in the message.
        /// </summary>
        public void PortWrite(byte[] record)
        {
            try
            {
                SpecificPortWrite(record);
            }
            catch (Exception ex)
            {
                throw new SystemException(Ident + " Communication error while sending data to port", ex);
            }
        }

        public void Clear()
        {
            try
            {
                if (_serialPort.IsOpen == false)
                    return ;

                _serialPort.DiscardInBuffer();
                _serialPort.DiscardOutBuffer();
            }
            catch (Exception exception)
            {
                _byteDataLogger.Error(exception);
            }
        }
        /// <summary>
        /// Does not close the port itself: it cancels and wakes the reading thread, whose finally
        /// block closes and disposes the port.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _serialPort.DataReceived -= PhysicalDataReceived;
                // Cancel before Set so the woken thread sees the cancellation and leaves its loop
                // instead of reading again.
                _receiveToken.Cancel();
                _onSyncReceiveThread.Set();
            }
            catch (Exception ex)
            {
                _byteDataLogger.Error(ex);
            }
        }
       
        public void Open()
        {
            try
            {
                //Better do not changed this, to avoid side effects you should discuss with qa
                _serialPort.ReceivedBytesThreshold = 1; 
                /*
                 * To improve timing jitter between sending the TX blob and sniffing the RX blob, the normal Serial Port DataReceived callback is no longer used.
                 * Instead we send the TX blob and wait in separate thread (the Thread::ReadThreadLoop) until we receive a SYNC-character using the Serial Port DataReceived callback.
                 * To synchronise between the send and receive-thread we use an AutoResetEvent.
                 * 
                 * 1. Open the COM port
                 * 2. Subscribe the callback to the serial port event that waits for data to become available in the input buffer.
                 * ...
                 * Main loop (PhysicalWrite(), ReadThreadLoop(), callback PhysicalDataReceived())
                 * ...
                 * 3. When reading from the COM port times out or becomes invalid, the ReadThreadLoop throws an exception when attempting to read from the serial port, which then exits the loop.
                 * 
                 * . Subscribe callback to COM port, ready to receive data (callback is disabled again in the ReadThreadLoop as soon as the SYNC-character is read)
                 * . Wait in the "ReadThreadLoop" until SYNC-character has been received in the ReceiveCallback
                 * . SYNC received, continue in ReceiveThread, read the amount of bytes in the COM port buffer BytesToRead-1 (or want-for exactly TX blob)
                 */
                
                _serialPort.DataReceived += PhysicalDataReceived;
                
                // The thread starts before the port is opened; it only blocks on the event, so
                // nothing is read until the first callback.
                ThreadWatcher.Instance.Start(_receiveThread);

                // An already open port is reused with a warning rather than reopened.
                if (_serialPort.IsOpen == false)
                {
                    _serialPort.Open();
                    if (_serialPort.IsOpen == false)
                    {
                        _byteDataLogger.Error(Ident + " Port cannot be opened");
                        throw new ApplicationException(Ident + " Port cannot be opened"); 
                    }
                    
                    _byteDataLogger.Info(Ident + " Port is opened");                  
                }
                else
                {
                    _byteDataLogger.Warn(Ident + " Port was already opened");                  
                }
            }
            catch (Exception ex)
            {
                _byteDataLogger.Error(Ident + " " + ex.Message);
                // Only the message is kept, not the original exception or its stack trace.
                throw new ApplicationException(Ident  + " " + ex.Message);
            }
        }

        protected SerialPort GetBaseComport()
        {
            return _serialPort;
        }

        /// <summary>
        /// Runs on the SerialPort event thread and fires once per wake-up: it unsubscribes itself
        /// and the reading thread subscribes again when the buffer is empty.
        /// </summary>
        public virtual void PhysicalDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (_receiveToken.IsCancellationRequested)
                return;

            _serialPort.DataReceived -= PhysicalDataReceived;
            // The timestamp is taken when the first byte is signalled, not when the record is
            // complete, so it marks the record's arrival.
            _receiveTimeStampPc       = DateTimeOffset.UtcNow;
            _serialPort.ReadTimeout   = InterByteReadDelayMs;

            _onSyncReceiveThread.Set();  // goto ReceiveThread and relocate ReceiveCallback subscription to the COM port !
        }

        /// <summary>
        /// Sets the mark for the next record. Start-sync only flushes and leaves the current mark
        /// unchanged.
        /// </summary>
        public void SynchronizeReceiveBuffer(SyncMarkRecord syncMarkRecord)
        {
            try
            {
                // In this one instance it's ok to flush, the COM buffer should be empty and it makes sense
                // to record the buffer size before the start sync which can be used to analyse
                // how long it takes after detecting the first start sync before data is received
                // otherwise should not be flushed because they <ENQ><ACK> records all separate 
                if (syncMarkRecord == SyncMarkRecord.B41_StartSync)
                {
                    FlushBuffer();
                    return;
                }

                // Don't reset the SyncMarkRecord when the execution of ReadThread is very slow (it shouldn't be)
                // but supervening records may be unmarked as healthy this way. On completion of cycle they'll be flushed away
                if (_syncMarkRecord == SyncMarkRecord.A41_ReadAll && syncMarkRecord == SyncMarkRecord.NA_NoSync)
                    return;
                // A request-all coming after a start command must not overwrite the start mark.
                if ((syncMarkRecord == SyncMarkRecord.C41_RequestAll) && (_syncMarkRecord == SyncMarkRecord.B1_StartMeasurement || _syncMarkRecord == SyncMarkRecord.B2_StartHeading))
                    return;

                // A new start or request-all discards stale input above the threshold before the
                // new mark is set.
                if ((syncMarkRecord == SyncMarkRecord.B2_StartHeading) || (syncMarkRecord == SyncMarkRecord.B1_StartMeasurement) || (syncMarkRecord == SyncMarkRecord.C41_RequestAll))
                    FlushBuffer();

                _byteDataLogger.Info(string.Format("{0} Mark next incoming record as {1} (was {2})", Ident, syncMarkRecord, _syncMarkRecord));
                _syncMarkRecord = syncMarkRecord;
            }
            catch (Exception ex)
            {
                _byteDataLogger.Error(Ident + " " + ex.Message);
            }

        }

        /// <summary>
        /// Flushes only when a threshold is configured and the input buffer holds more than it;
        /// with no threshold this does nothing.
        /// </summary>
        private void FlushBuffer()
        {
            // Comparing against a null int? is always false, hence the HasValue check.
            if ((PortSettingsForTransmitProtocol.ReceiveBufferFlushThreshold.HasValue)
                            && _serialPort.IsOpen && _serialPort.BytesToRead > PortSettingsForTransmitProtocol.ReceiveBufferFlushThreshold)
            {
                _byteDataLogger.Warn(string.Format("{0} Flushed receive buffer({1}Byte)", Ident, _serialPort.BytesToRead));
                _serialPort.DiscardInBuffer();
            }
        }

        /// <summary>
        /// Waits for the port's DataReceived callback. Bytes that raise none (they came in before
        /// the subscription, or the port's event was missed) are found by looking every 20 ms.
        /// </summary>
        private void WaitForData()
        {
            while (!_onSyncReceiveThread.WaitOne(20) && !_receiveToken.IsCancellationRequested)
            {
                if (_serialPort.IsOpen && _serialPort.BytesToRead > 0)
                    PhysicalDataReceived(this, null);
            }
        }

        /// <summary>
        /// Reading loop: waits for the first wake-up, reads one record per pass, then either keeps
        /// reading while bytes remain or resubscribes and sleeps.
        /// </summary>
        private void ReadingThreadLoop()
        {
            WaitForData();

            try
            {
                while (!_receiveToken.IsCancellationRequested)
                {
                    try
                    {
                        // Snapshot so a mark change from another thread during this read does not
                        // split one record between two marks.
                        SyncMarkRecord syncMarkRecordForBuffer = _syncMarkRecord;

                        // With no sync byte configured, records are text lines ending in the
                        // port's NewLine; otherwise they are framed bytes.
                        if (!PortSettingsForTransmitProtocol.ProtSyncByte.HasValue)
                        {
                            // South West - Get string objects from COM port
                            string result = _serialPort.ReadLine();                
                        
                            if (!string.IsNullOrEmpty(result))
                            {
                                // Only if there's something read out from the buffer AND it was marked with
                                // a SyncMarkRecord (so another method has used SynchronizeReceiveBuffer to tell us the last write operation may have
                                // been to Master Clear the chiller and we need to watch out) should we go forward to the a42, or g42, check that
                                // it is not an 
                                if(syncMarkRecordForBuffer != SyncMarkRecord.NA_NoSync)
                                    OnRawRecordReceived?.Invoke(this, new StringPortDataEventArgs(result, _receiveTimeStampPc, syncMarkRecordForBuffer ));                            

                                if(RecordStreamingRawData)
                                    _asciiDataLogger.Trace(result ?? "");
                            }

                            // continue at top of the while loop to receive the next record, the OnReceive delegate was disabled at this point (see PhysialDataReceivedCallback)
                        }

                        else
                        {
                            // North East (new) Get byte objects from COM port
                            syncMarkRecordForBuffer = SyncMarkRecord.A41_ReadAll;
                            List<byte> responseBuffer = new List<byte>();

                            List<byte> rawResponseData = new List<byte>();

                            byte receivedByte;
                            // Skips bytes up to and including the sync byte; stops early when the
                            // buffer runs dry, leaving the last byte as it is.
                            do
                            {
                                receivedByte = (byte)_serialPort.ReadByte();
                                rawResponseData.Add(receivedByte);
                            }
                            while (_serialPort.BytesToRead > 0 && PortSettingsForTransmitProtocol.ProtSyncByte != receivedByte);

                            if (PortSettingsForTransmitProtocol.ProtSyncByte == receivedByte)
                            {
                                responseBuffer.Add(receivedByte);
                                
                                // The frame must reach the length byte before its real size is
                                // known; e.g. length index 2 means 3 bytes are needed first.
                                // Without a length index the size is fixed at ProtAddLength.
                                int? byteCount = PortSettingsForTransmitProtocol.ProtLengthIndex + 1;
                                if (!PortSettingsForTransmitProtocol.ProtLengthIndex.HasValue)
                                    byteCount = PortSettingsForTransmitProtocol.ProtAddLength;

                                do
                                {
                                    receivedByte = (byte)_serialPort.ReadByte();

                                    // When sync bytes are doubled, the second of a pair is dropped
                                    // so the stored frame holds one copy.
                                    if (PortSettingsForTransmitProtocol.DoubleSyncByte && receivedByte.Equals(PortSettingsForTransmitProtocol.ProtSyncByte) && responseBuffer[responseBuffer.Count - 1].Equals(PortSettingsForTransmitProtocol.ProtSyncByte))
                                    {
                                        receivedByte = (byte)_serialPort.ReadByte();
                                    }

                                    responseBuffer.Add(receivedByte);

                                    if (responseBuffer.Count - 1 == PortSettingsForTransmitProtocol.ProtLengthIndex) // this check is also to ensure that the [length] byte on rx is not processed as 0x02
                                    {
                                        if (receivedByte == 0)      // Read length with 0 bytes read means missing detection!
                                        {
                                            syncMarkRecordForBuffer = SyncMarkRecord.NA_NoSync;
                                            //Flush it to make sure the next coming frame does not use this record! This will make E.g firmware update hang
                                            FlushBuffer();
                                        }
                                        else
                                        {
                                            // Total frame size is ProtAddLength plus the length
                                            // byte; e.g. 4 + 10 = 14 bytes including the sync
                                            // byte.
                                            byteCount = (ushort)(PortSettingsForTransmitProtocol.ProtAddLength + receivedByte);
                                        }
                                    }

                                    // Briefly yields while fewer bytes are buffered than still
                                    // needed, so the 50 ms read timeout is not used up at once.
                                    if ((byteCount - responseBuffer.Count - 1) > _serialPort.BytesToRead)
                                        Thread.Sleep(2);
                                }
                                while (responseBuffer.Count < byteCount && syncMarkRecordForBuffer != SyncMarkRecord.NA_NoSync);

                                OnRawRecordReceived?.Invoke(this, new ListBytePortDataEventArgs(responseBuffer, _receiveTimeStampPc, syncMarkRecordForBuffer));
                            }
                            else 
                            {
                                _byteDataLogger.Warn(Ident + " Response SYNC Byte missing. Raw Byte Received: " + BitConverter.ToString(rawResponseData.ToArray()));
                            }

                            // continue at top of the while loop to receive the next record, the OnReceive delegate was disabled at this point (see PhysicalDataReceived)
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // Close() was called or program closed: Terminate loop
                        throw;
                    }
                    catch (TimeoutException)
                    {
                        // A timeout drops the rest of the partial record so the next read starts
                        // on a fresh frame.
                        if (_serialPort.IsOpen)
                            _serialPort.DiscardInBuffer();
                        _byteDataLogger.Trace(String.Format("{0} Read timeout({1}ms)", Ident, InterByteReadDelayMs));
                        // continue, close is called to exit loop
                    }
                    catch (Exception exception)
                    {
                        if (_receiveThread.ThreadState == ThreadState.Aborted || _receiveThread.ThreadState == ThreadState.AbortRequested)
                        {
                            _byteDataLogger.Warn(exception, Ident + " ThreadState is Aborted or AbortRequested but an error occurred while reading records from serial port");
                            // continue, Close() was called
                        }
                        else
                        {
                            _byteDataLogger.Error(exception, Ident + " Error while reading records from serial port");
                            // continue, error was while close was called
                        }
                    }
                    finally
                    {
                        // Resubscribes and blocks only when the buffer is empty; otherwise loops
                        // straight into reading the bytes already waiting.
                        if (_serialPort.IsOpen && !_receiveToken.IsCancellationRequested)
                        {
                            if (_serialPort.BytesToRead == 0)
                            {
                                _serialPort.DataReceived += PhysicalDataReceived; 
                                WaitForData();
                            }
                        }
                    }
                }                   // end while loop -goto beginning to wait for new data to come in -or exit loop if Close() was called 
            }
            catch (ThreadAbortException)
            {
                // Terminate Read() loop, exit thread
            }
            catch (Exception ex)
            {
                _byteDataLogger.Error(Ident + " " + ex.Message);
            }
            finally
            {
                // The reading thread owns the port's lifetime: leaving the loop for any reason
                // closes and disposes it.
                if (_serialPort.IsOpen)
                {
                    _serialPort.Close();
                    _serialPort.Dispose();

                    _byteDataLogger.Info(Ident + " Port is closed");
                }
            }
        }

        public bool IsOpen()
        {
            return _serialPort != null && _serialPort.IsOpen;
        }

        protected virtual void SpecificPortWrite(byte[] txBuffer)
        {
            PhysicalWrite(txBuffer);
        }

        /// <summary>
        /// Writes the frame with each sync byte after the first position doubled when
        /// DoubleSyncByte is set; errors are logged and not rethrown.
        /// </summary>
        protected void PhysicalWrite(byte[] txBuffer)
        {
            try
            {
                // Bytes that need to be be transmited are listed here
                List<byte> newBytesList = new List<byte>();

                // 1st element gets copied from txBuffer
                newBytesList.Add(txBuffer[0]);

                for (int i = 1; i < txBuffer.Length; i++)
                {
                    newBytesList.Add(txBuffer[i]);

                    // Writing the Sync-byte twice (for NE), as per programming manual (5.1.2 Frame Structure)
                    // "Note - Note that if the first data byte in the frame is the value 0x02, then the master sends this data byte twice!"
                    if (PortSettingsForTransmitProtocol.DoubleSyncByte)
                    {
                        // Transmit buffer contains sync byte at this point
                        if (txBuffer[i].Equals(PortSettingsForTransmitProtocol.ProtSyncByte))
                        {
                            newBytesList.Add(txBuffer[i]);
                        }
                    }
                }

                _serialPort.Write(newBytesList.ToArray(), 0, newBytesList.Count);

                // The event carries the bytes as actually sent, including doubled sync bytes.
                OnRawRecordSendOut?.Invoke(this, new ListBytePortDataEventArgs(newBytesList, DateTimeOffset.UtcNow, SyncMarkRecord.NA_NoSync));
            }
            catch (Exception ex)
            {
                _byteDataLogger.Error(Ident + " " + ex.Message);
            }
        }
    }
}
