using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace Jaltelio.Common.CommonCore.ThreadWatcher
{
    public sealed class ThreadWatcher
    {
        /// <summary>
        /// Default Lazy initialization is thread-safe, so concurrent first callers share one
        /// instance.
        /// </summary>
        private static readonly Lazy<ThreadWatcher> lazy = new Lazy<ThreadWatcher>(() => new ThreadWatcher());

        public static ThreadWatcher Instance { get { return lazy.Value; } }

        private ConcurrentDictionary<Guid, Thread> threads;
        private ConcurrentDictionary<Guid, Task> tasks;

        private ThreadWatcher()
        {
            threads = new ConcurrentDictionary<Guid, Thread>();
            tasks = new ConcurrentDictionary<Guid, Task>();
        }

        public void Start(Thread t)
        {
            // The thread is started before it is recorded. If Start throws, for example on an
            // already started thread, nothing is added.
            t.Start();
            threads.TryAdd(Guid.NewGuid(), t);
        }
    }
}
