/*
 * Declares a parameterless callback type returning a bool, nested inside the partial ProcessExec
 * class.
 */
using System;
using System.Threading.Tasks;
using System.Globalization;
using System.Threading;

namespace Jaltelio.Common.Utils.ProcessExec
{
    public partial class ProcessExec
    {
        #region Types and Members

        public delegate bool BoolCallbackFunction();

        #endregion
    }
}
