/*
 * Immutable progress-update data with two messages, two percentages clamped into 0 to 100, a
 * status and an optional extra object.
 */
using System;
using Jaltelio.Common.CommonCore.Consts;

namespace Jaltelio.Common.Utils.ProcessExec.EventArguments;

[Serializable]
public partial class ProcessExecEventArgs : EventArgs
{
    /// <summary>
    /// Only the overall message is required; the status defaults to Ok.
    /// </summary>
    public ProcessExecEventArgs(string overallProcessMessage, double? overallProcessPercent = null,
        string actualProcessMessage = null, double? actualProcessPercent = null,
        StatusReturn statusReturn = StatusReturn.Ok, object specificInfoObj = null)
    {
        OverallProcessMessage = overallProcessMessage;
        ActualProcessMessage = actualProcessMessage;
        // Clamps in two passes: 150 becomes 100, -5 becomes 0, and null stays null because lifted
        // comparisons with null are false.
        OverallProcessPercent = overallProcessPercent > 100 ? 100 : overallProcessPercent;
        OverallProcessPercent = OverallProcessPercent < 0 ? 0 : OverallProcessPercent;
        // Same clamping for the current step, independent of the overall value.
        ActualProcessPercent = actualProcessPercent > 100 ? 100 : actualProcessPercent;
        ActualProcessPercent = ActualProcessPercent < 0 ? 0 : ActualProcessPercent;
        StatusReturn = statusReturn;
        SpecificInfoObj = specificInfoObj;
    }

    public StatusReturn StatusReturn { get; }
    public object SpecificInfoObj { get; }
}
