using System;
using Jaltelio.Common.Utils.ProcessExec.EventArguments;

namespace Jaltelio.Common.Utils.ProcessExec
{
    public interface IProcessState
    {
        #region Events

        /// <summary>
        /// Raised with progress messages and percentages already clamped to 0–100.
        /// </summary>
        event EventHandler<ProcessExecEventArgs> OnProcessUpdate;

        #endregion
    }
}
