/*
 * STAND-IN for the pre-adjustment control of another program, which this repository does not hold.
 * It has only the members PelmeZa's PreAdjWr calls and runs its steps in order as the wrapper
 * drives it: AutoStart asks for a flush of the enabled meters (OnRequestFlush), SetFlushIsDone asks
 * for the bench temperature (OnRequestTemperatur), and SetTestBenchTemp ends the run: OnIsDone with
 * the enabled meters when the temperature lies within the settings' limits, else OnAbort. Like a
 * control at work, it raises each event a moment after the call that causes it. It does no
 * adjustment of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CordonelPreadjustmentUi.Parameters;
using CordonelPreadjustmentUi.Processes.Execution;

namespace CordonelPreadjustmentUi
{
    public class PreAdjustmentControl : UserControl
    {
        private PreAdjustmentSettingsContainer _settings;
        private readonly SortedDictionary<int, string> _enabledMeters = new SortedDictionary<int, string>();

        public event EventHandler<EventArgsFlushRequest> OnRequestFlush;
        public event EventHandler OnRequestTemperatur;
        public event EventHandler<EventArgsMeterSuccsessfull> OnIsDone;
        public event EventHandler<EventArgsMeterSuccsessfull> OnAbort;

        public PreAdjustmentControl(object owner)
        {
        }

        public void SetSettings(PreAdjustmentSettingsContainer settings)
        {
            _settings = settings;
        }

        public void EnableMeter(int slot, bool enabled, string serialNumber)
        {
            if (enabled)
                _enabledMeters[slot] = serialNumber;
            else
                _enabledMeters.Remove(slot);
        }

        public void AutoStart()
        {
            if (_settings == null || !_enabledMeters.Any())
            {
                Later(() => OnAbort?.Invoke(this, new EventArgsMeterSuccsessfull(new List<int>())));
                return;
            }
            Later(() => OnRequestFlush?.Invoke(this, new EventArgsFlushRequest(new FlushParams(_settings.FlushingDurationForPcbS, (int)_settings.FlushFlowrateForPcbQmH))));
        }

        public void SetFlushIsDone()
        {
            Later(() => OnRequestTemperatur?.Invoke(this, EventArgs.Empty));
        }

        public void SetTestBenchTemp(double temperatureC)
        {
            var passed = _enabledMeters.Keys.ToList();
            if (temperatureC >= _settings.TemperaturMinBeforeTestC && temperatureC <= _settings.TemperaturMaxBeforeTestC)
                Later(() => OnIsDone?.Invoke(this, new EventArgsMeterSuccsessfull(passed)));
            else
                Later(() => OnAbort?.Invoke(this, new EventArgsMeterSuccsessfull(new List<int>())));
        }

        /// <summary>Raises on the control's own thread once it has one.</summary>
        private void Later(Action raise)
        {
            Task.Delay(50).ContinueWith(_ =>
            {
                if (IsHandleCreated && !IsDisposed)
                    BeginInvoke(raise);
                else
                    raise();
            });
        }

        public void CloseConnections()
        {
            _enabledMeters.Clear();
        }
    }
}

namespace CordonelPreadjustmentUi.Processes.Execution
{
    public class FlushParams
    {
        public FlushParams(int durationS, int flowrateQmH)
        {
            DurationS = durationS;
            FlowrateQmH = flowrateQmH;
        }

        public int DurationS { get; }
        public int FlowrateQmH { get; }
    }

    public class EventArgsFlushRequest : EventArgs
    {
        public EventArgsFlushRequest(FlushParams value) => Value = value;
        public FlushParams Value { get; }
    }

    public class EventArgsMeterSuccsessfull : EventArgs
    {
        public EventArgsMeterSuccsessfull(List<int> value) => Value = value;
        public List<int> Value { get; }
    }
}
