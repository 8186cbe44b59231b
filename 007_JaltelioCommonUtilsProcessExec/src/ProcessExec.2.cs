using System;
using System.Threading.Tasks;
using System.Globalization;
using System.Threading;

#if DEBUG
#endif

namespace Jaltelio.Common.Utils.ProcessExec
{
    [Serializable]
    public class ProcessExec
    {
        #region Private fields

        private object[] _exitObjects;

        #endregion

        #region Types and Members

        public delegate void VoidCallbackFunction();

        public delegate bool BoolCallbackFunction();

        public delegate void ExitStateCallbackFunction(bool success, object[] obj);

        #endregion

        #region Public Functions

        public void NewProcess(VoidCallbackFunction initFn, BoolCallbackFunction execFn, ExitStateCallbackFunction finalFn,
            CultureInfo cultureInfo, object[] exitObjects)
        {
            _exitObjects = new object[exitObjects.Length];
            _exitObjects = exitObjects;
            //need to store FORM culture info for events thrown during bg function execution
            //https://stackoverflow.com/a/19142798/639296

            bool success = false;

            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            Thread.CurrentThread.CurrentCulture = cultureInfo;

            initFn?.Invoke();
            Task.Factory.StartNew(() =>
            {
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                if (execFn != null) success = (bool)execFn.DynamicInvoke();
            }).ContinueWith(e =>
            {
                finalFn?.Invoke(success, _exitObjects);
            });
        }

        #endregion
    }
}
