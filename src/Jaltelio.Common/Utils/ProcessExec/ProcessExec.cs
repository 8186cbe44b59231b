/*
 * Runs a caller's job in stages under the caller's culture. Setup runs synchronously on the
 * calling thread, then preparation and the main step run on a task. A continuation then hands the
 * last status and the stored exit objects to the completion callback. One captured status variable
 * carries each step's result forward.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Utils.ProcessExec;

/// <summary>
/// This Process Execution class adds a flexibility layer on execution of generic Processes that need to be execute
/// relies on a process with four stages:
///     Initialization (run on the calling thread before anything else)
///     Preparation (similar arrangements and/or pre process allocation)
///     Execution (the process execution itself)
///     Final (executed after everything done, receives the resulting status)
/// </summary>
[Serializable]
public partial class ProcessExec
{
    /// <summary>
    /// The continuation reads this field, so a second call before the first completes changes what
    /// the first callback receives.
    /// </summary>
    private object[] _exitObjects;

    /// <summary>
    /// Way of running a process in a different thread with a callback output
    /// </summary>
    /// <param name="cultureInfo">use on multi thread</param>
    /// <param name="exitObjects">Objects passed to the final call</param>
    /// <param name="initFn">Initialization before the Pre exec, better for UI thread threads</param>
    /// <param name="preExecFn">Pre exec Actions</param>
    /// <param name="execFn">Exec Actions</param>
    /// <param name="finalFn">Things to be executed after everything done or just Suceess or just Cancelling</param>
    public void NewProcess(VoidCallbackFunction initFn, StatusReturnCallbackFunction preExecFn,
        StatusReturnCallbackFunction execFn, ExitStateCallbackFunction finalFn, CultureInfo cultureInfo,
        object[] exitObjects, CancellationToken cancellationToken)
    {
        // If the token is already cancelled, nothing runs, not even the completion callback.
        if (cancellationToken.IsCancellationRequested)
            return;

        _exitObjects = new object[exitObjects.Length];
        _exitObjects = exitObjects;

        // Stays Fail if cancellation skips preparation, so the callback then reports failure.
        var success = StatusReturn.Fail;

        //set the culture
        Thread.CurrentThread.CurrentUICulture = cultureInfo;
        // The calling thread keeps this culture after the method returns.
        Thread.CurrentThread.CurrentCulture = cultureInfo;

        initFn?.Invoke();

        // If the token is cancelled before the task starts, the callback never runs; a cancel
        // mid-task still reaches it with the current status.
        Task
            .Factory
            .StartNew(() =>
            {
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                Thread.CurrentThread.CurrentCulture = cultureInfo;

                if (preExecFn is null)
                    success = StatusReturn.Success;
                else if (!cancellationToken.IsCancellationRequested)
                    success = preExecFn();

                // The main step runs only after a successful or absent preparation; otherwise the
                // callback gets the preparation's status, e.g. Fail.
                if (execFn is null || success != StatusReturn.Success || cancellationToken.IsCancellationRequested)
                    return;
                success = execFn();
            }, cancellationToken)
            .ContinueWith(e => finalFn?.Invoke(success, _exitObjects), TaskContinuationOptions.NotOnCanceled);
    }

    public delegate void VoidCallbackFunction();

    public delegate StatusReturn StatusReturnCallbackFunction();

    public delegate void ExitStateCallbackFunction(StatusReturn success, object[] obj);
}
