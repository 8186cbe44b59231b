using System;
using System.Collections.Concurrent;
using System.Threading;
using Jaltelio.Common.CommonCore.ThreadWatcher;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.EventArguments;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.ProtocolCore
{
    /// <summary>
    /// A protocol decodes raw port data in the background and raises an event for each decoded
    /// record.
    /// </summary>
    public interface IProtocol: IDisposable
    {
        void FillDecodingBuffer(IPortDataEventArgs rawData);

        event EventHandler<BasePortDataEventArgs> OnRecordReadyToSend;

        event EventHandler<BaseDataEventArgs> OnRecordIsDecoded;

        ITransmitProtocol GetTransmitProtocol();

        void SetTransmitProtocol(ITransmitProtocol transmitProtocol);
    }

    /// <summary>
    /// Each instance owns one decoding thread, which is started in the constructor and stopped in
    /// Dispose.
    /// </summary>
    public abstract class BaseProtocol : IProtocol
    {
        private readonly Thread _decodingThread;

        private readonly CancellationTokenSource _decodingToken = new CancellationTokenSource();

        private readonly ConcurrentQueue<IPortDataEventArgs> _decodingFifo = new ConcurrentQueue<IPortDataEventArgs>();
        
        public readonly string Ident;

        private readonly AutoResetEvent _onSyncDecodingThread = new AutoResetEvent(false);

        private ITransmitProtocol _transmitProtocol;

        protected BaseProtocol(string ident)
        {
            Ident = ident;

            _decodingThread = new Thread(DecodingThreadLoop) {Name = Ident + " Decoding thread"};
            ThreadWatcher.Instance.Start(_decodingThread);
        }

        public void Dispose()
        {
            _decodingToken.Cancel();
            // Wakes the thread from WaitOne so it sees the cancellation; without this the loop
            // would block until the next incoming data.
            _onSyncDecodingThread.Set();

            // Gives the thread about 100 sleeps of at least 1 ms each to finish the record it is
            // decoding before it is aborted.
            var cnt = 100;
            while (_decodingThread.ThreadState != ThreadState.Stopped && cnt > 0)
            {
                Thread.Sleep(1);
                cnt--;
            }

#if NETFRAMEWORK
            if (_decodingThread.ThreadState != ThreadState.Stopped)
                _decodingThread.Abort();
#endif
        }

        public void FillDecodingBuffer(IPortDataEventArgs data)
        {
            // After Dispose nothing more is queued, since the decoding loop no longer drains the
            // queue.
            if (_decodingToken.IsCancellationRequested)
                return;
            _decodingFifo.Enqueue(data);
            _onSyncDecodingThread.Set();
        }

        private void DecodingThreadLoop()
        {
            try
            {
                while (!_decodingToken.IsCancellationRequested)
                {
                    IPortDataEventArgs data;
                    while (_decodingFifo.TryDequeue(out data))
                    {
                        DecodeRecord(data);
                    }
                    // Waits only after the queue is drained; a Set from FillDecodingBuffer during
                    // decoding is kept by the AutoResetEvent, so data queued meanwhile is never
                    // left waiting.
                    _onSyncDecodingThread.WaitOne();
                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        public ITransmitProtocol GetTransmitProtocol()
        {
            return _transmitProtocol;
        }

        public void SetTransmitProtocol(ITransmitProtocol transmitProtocol)
        {
            _transmitProtocol = transmitProtocol;
        }

        public abstract event EventHandler<BaseDataEventArgs> OnRecordIsDecoded;
        /// <summary>
        /// Called only on the decoding thread, one record at a time, in arrival order.
        /// </summary>
        public abstract void DecodeRecord(IPortDataEventArgs data);

        public virtual event EventHandler<BasePortDataEventArgs> OnRecordReadyToSend;
    }
}
