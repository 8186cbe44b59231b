/*
 * Holds read-only event data: an overall and a current message and an optional percentage,
 * assignable only during construction.
 */
using System;

namespace Jaltelio.Common.Utils.ProcessExec.EventArguments
{
    public partial class ProcessExecEventArgs : EventArgs
    {
        #region Properties

        public string OverallProcessMessage { get; }

        public string ActualProcessMessage { get; }



        public double? OverallProcessPercent { get; }

        public double? ActualProcessPercent { get; }



        #endregion
    }
}
