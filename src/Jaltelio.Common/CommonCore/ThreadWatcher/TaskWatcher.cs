/*
 * Keeps one process-wide collection of tasks that callers hand in, so each stays referenced.
 * Entries are only ever added, each under a fresh Guid.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Jaltelio.Common.CommonCore.ThreadWatcher
{
    public sealed class TaskWatcher
    {
        #region 全局唯一单例
        /// <summary>
        /// Lazy's default thread-safe mode builds exactly one watcher, even when the first calls
        /// are concurrent.
        /// </summary>
        private static readonly Lazy<TaskWatcher> Lazy = new Lazy<TaskWatcher>(() =>
        {
            return new TaskWatcher();
        });

        public static TaskWatcher Instance
        {
            get
            {
                return Lazy.Value;
            }
        }
        #endregion

        private readonly ConcurrentDictionary<Guid, Task> _tasks;

        /// <summary>
        /// 构造函数
        /// </summary>
        private TaskWatcher()
        {
            _tasks = new ConcurrentDictionary<Guid, Task>();
        }

        /// <summary>
        /// 添加任务
        /// </summary>
        public void Add(Task t)
        {
            // Each call makes a new key, so adding the same task twice stores it twice.
            _tasks.TryAdd(Guid.NewGuid(), t);
        }
    }
}
