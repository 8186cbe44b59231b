/*
 * Lets a job publish progress updates through a single event.
 */
using System;
using Jaltelio.Common.Utils.ProcessExec.EventArguments;

namespace Jaltelio.Common.Utils.ProcessExec;

public interface IProcessState
{
    event EventHandler<ProcessExecEventArgs> OnProcessUpdate;
}
