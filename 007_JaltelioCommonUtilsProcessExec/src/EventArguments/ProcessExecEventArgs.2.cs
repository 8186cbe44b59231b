using System;

namespace Jaltelio.Common.Utils.ProcessExec.EventArguments
{
    [Serializable]
    public class ProcessExecEventArgs : EventArgs
    {
        #region Properties

        public string OverallProcessMessage { get; }

        public string ActualProcessMessage { get; }



        public double? OverallProcessPercent { get; }

        public double? ActualProcessPercent { get; }



        /// <summary>
        /// Only the overall message is required; the current-step message and both percents default
        /// to null.
        /// </summary>
        public ProcessExecEventArgs(string overallProcessMessage, double? overallProcessPercent = null,
            string actualProcessMessage = null, double? actualProcessPercent = null)
        {
            OverallProcessMessage = overallProcessMessage;
            ActualProcessMessage = actualProcessMessage;
            // Values above 100 become 100 and below 0 become 0, so 130 gives 100. A null percent
            // stays null, since lifted comparisons with null are false.
            OverallProcessPercent = overallProcessPercent > 100 ? 100 : overallProcessPercent;
            OverallProcessPercent = OverallProcessPercent < 0 ? 0 : OverallProcessPercent;
            ActualProcessPercent = actualProcessPercent > 100 ? 100 : actualProcessPercent;
            ActualProcessPercent = ActualProcessPercent < 0 ? 0 : ActualProcessPercent;
        }

        #endregion
    }
}
