/*
 * Starts the threads that callers hand in and keeps each one referenced in a single process-wide
 * collection under a fresh Guid. Entries are only ever added.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Jaltelio.Common.CommonCore.ThreadWatcher
{
    public sealed class ThreadWatcher
    {
        #region 全局唯一单例
        /// <summary>
        /// Lazy's thread-safe default makes sure only one instance is built, even when the first
        /// calls are concurrent.
        /// </summary>
        private static readonly Lazy<ThreadWatcher> Lazy = new Lazy<ThreadWatcher>(() =>
        {
            return new ThreadWatcher();
        });

        public static ThreadWatcher Instance
        {
            get
            {
                return Lazy.Value;
            }
        }
        #endregion

        private readonly ConcurrentDictionary<Guid, Thread> _threads;

        /// <summary>
        /// 构造函数
        /// </summary>
        private ThreadWatcher()
        {
            _threads = new ConcurrentDictionary<Guid, Thread>();
        }

        /// <summary>
        /// 启动线程
        /// </summary>
        public void Start(Thread t)
        {
            // Start runs before the add, so a thread whose Start throws, for example one already
            // started, is never recorded.
            t.Start();
            _threads.TryAdd(Guid.NewGuid(), t);
        }
    }
}
