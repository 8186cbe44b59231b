using System;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace Jaltelio.Common.CommonCore.ThreadWatcher
{
    public sealed class TaskWatcher
    {
        /// <summary>
        /// Default Lazy initialization is thread-safe, so one instance exists even under concurrent
        /// first access.
        /// </summary>
        private static readonly Lazy<TaskWatcher> lazy = new Lazy<TaskWatcher>(() => new TaskWatcher());

        public static TaskWatcher Instance { get { return lazy.Value; } }

        private ConcurrentDictionary<Guid, Task> tasks;

        private TaskWatcher()
        {
            tasks = new ConcurrentDictionary<Guid, Task>();
        }

        public void Add(Task t)
        {
            // Each call gets a fresh Guid, so adding the same task twice stores two entries.
            // Nothing here ever removes an entry.
            tasks.TryAdd(Guid.NewGuid(), t);
        }
    }
}
