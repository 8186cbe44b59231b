/*
 * Wraps a PreAdjustmentControl in a COM-visible user control so that a host can drive a
 * pre-adjustment run by polling instead of handling the wrapped control's events. The host passes
 * settings through one of the PrepareAction overloads, enables meters per slot, then calls
 * StartAction. The wrapped control's events only change the shared pollingAction field, plus the
 * flush parameters or the list of passed slots. The host reads that state through GetPollingAction
 * and answers with SetFlushIsDone or SetTestBenchTemp, both of which return the state to IsBusy.
 * On finish or abort the control disposes itself, but its fields stay readable, so GetMeterIsDone
 * can still be asked per slot.
 */
using Logic.ProductionToProductMapper.Cordonel;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Jaltelio.Common.Utils.Logging;
using Newtonsoft.Json;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Logic.SoftwareAccessHelper;
using Jaltelio.Common.CommonCore.Configuration;
using System.Runtime.InteropServices;
using CordonelPreadjustmentUi;
using CordonelPreadjustmentUi.Processes.Execution;
using CordonelPreadjustmentUi.Parameters;

namespace PelmeZa
{
    [Guid("C5367517-EC2B-439A-A124-40A0A95F2A4D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ICtlPreadjustment))]
    [ComVisible(true)]
    public partial class PreAdjWr : UserControl, ICtlPreadjustment
    {

        private PreAdjustmentControl wrappedControl;
        /// <summary>
        /// Starts at IsBusy. The handlers below move it to DoFlush, RequestTemp, IsDone or
        /// IsOnError, and the host's answers move it back to IsBusy.
        /// </summary>
        private DataPackage.PollingAction pollingAction = DataPackage.PollingAction.IsBusy;
        /// <summary>
        /// Set only by a flush request and read by the two flush getters, which return 0 while it
        /// is null.
        /// </summary>
        private FlushParams flushParams = null;
        private ILogger _logger = null;
        /// <summary>
        /// Holds the slots the wrapped control reported at done or abort. It is empty until then,
        /// so GetMeterIsDone is false for every slot before that.
        /// </summary>
        List<int> MetersFinallyPassed = new List<int>();


        public PreAdjWr()
        {
            // Any failure is caught, so the constructor never throws. The error goes to the log,
            // or to a message box if the logger itself could not be created.
            try
            {
                InitializeComponent();
                _logger = NLogHelper.CreateOrGetLogger("PreAdjWr");
                _logger.Trace("ctor start");
                // If anything before this line throws, wrappedControl stays null; Dispose and the
                // null-conditional calls in SetFlushIsDone and SetTestBenchTemp allow for that.
                wrappedControl = new PreAdjustmentControl(null);
                wrappedControl.OnAbort += WrappedControl_OnAbort;
                wrappedControl.OnIsDone += WrappedControl_OnIsDone;
                wrappedControl.OnRequestFlush += WrappedControl_OnFlushRequested;
                wrappedControl.OnRequestTemperatur += WrappedControl_OnTemperaturRequested;
                if (!Controls.Contains(wrappedControl))
                {
                    Controls.Add(wrappedControl);
                }
                _logger.Trace("ctor end");
            }
            catch (Exception ex)
            {
                if (_logger != null)
                {
                    _logger.Fatal(ex);
                }
                else
                {
                    MessageBox.Show("FATAL " + ex.Message);
                }
            }
        }

        public void SetTestSetupContainer(DataPackage.TestSetupContainer container)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine($"WatingForDecision={container.WatingForDecision}");
            stringBuilder.AppendLine($"DirectStart={container.DirectStart}");
            stringBuilder.AppendLine($"TempSouce={container.TempSouce}");
            stringBuilder.AppendLine($"MeterSize={container.MeterSize}");
            stringBuilder.AppendLine($"DelayInSBeforStart={container.DelayInSBeforStart}");
            stringBuilder.AppendLine($"AllChanelsRequired={container.AllChanelsRequired}");
            stringBuilder.AppendLine($"ProductionMode={container.ProductionMode}");
            foreach (DataPackage.MeterTestSettings meter in container.meterTestSettings)
            {
                stringBuilder.AppendLine($"Slot={meter.Slot}");
                stringBuilder.AppendLine("SerialNr=" + meter.SerialNr);
                stringBuilder.AppendLine($"PreAdjustment={meter.PreAdjustment}");
                stringBuilder.AppendLine($"FlowAdjustment={meter.FlowAdjustment}");
                stringBuilder.AppendLine($"FlowAdjustmentTarget={meter.FlowAdjustmentTarget}");
            }
        }

        private void ctlAdjustmentWrapper_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Nonzero only while a flush is pending. For example, after a request with DurationS 7
        /// this returns 7 until SetFlushIsDone resets the state to IsBusy, and then 0 again.
        /// </summary>
        public int GetFlushDurationS()
        {
            if (pollingAction != DataPackage.PollingAction.DoFlush)
                return 0;
            return flushParams == null ? 0 : flushParams.DurationS;
        }

        /// <summary>
        /// Uses the same gate as GetFlushDurationS but returns the requested flow rate.
        /// </summary>
        public int GetFlushFlowrateQmH()
        {
            if (pollingAction != DataPackage.PollingAction.DoFlush)
                return 0;
            return flushParams == null ? 0 : flushParams.FlowrateQmH;
        }

        /// <summary>
        /// The parameters are stored first and only then is the state switched, so the getters
        /// already see them once DoFlush is set.
        /// </summary>
        private void WrappedControl_OnFlushRequested(object sender, EventArgsFlushRequest e)
        {
            flushParams = e.Value; ;
            pollingAction = DataPackage.PollingAction.DoFlush;
        }

        private void WrappedControl_OnTemperaturRequested(object sender, EventArgs e)
        {
            pollingAction = DataPackage.PollingAction.RequestTemp;
        }

        /// <summary>
        /// Records the passed slots and signals IsDone, then disposes this control, which through
        /// Dispose also closes and disposes the wrapped control; the fields set here stay readable
        /// afterwards.
        /// </summary>
        private void WrappedControl_OnIsDone(object sender, EventArgsMeterSuccsessfull e)
        {
            MetersFinallyPassed = e.Value;
            pollingAction = DataPackage.PollingAction.IsDone;
            Dispose(true);

        }

        /// <summary>
        /// Works like the done handler but ends in IsOnError; slots that passed before the abort
        /// are still reported by GetMeterIsDone.
        /// </summary>
        private void WrappedControl_OnAbort(object sender, EventArgsMeterSuccsessfull e)
        {
            MetersFinallyPassed = e.Value;
            pollingAction = DataPackage.PollingAction.IsOnError;
            Dispose(true);
        }

        /// <summary>
        /// Splits the slot configuration into temperature-meter slots (type WT) and all other
        /// slots. It tries the Genesis folder under the user's application data first, then
        /// SerialConfig.json relative to the working directory; if neither exists it returns false
        /// with both lists empty.
        /// </summary>
        private Boolean loadTempMetersConfig(out List<int> Meters, out List<int> TempMeters)
        {
            TempMeters = new List<int>();
            Meters = new List<int>();

            var fn = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", "SerialConfig.json");

            if (!System.IO.File.Exists(fn))
            {
                fn = Path.Combine("SerialConfig.json");
                if (!File.Exists(fn))
                {
                    return false;
                }
            }

            using StreamReader sr = new System.IO.StreamReader(fn);
            SlotConfig[] conf = JsonConvert.DeserializeObject<SlotConfig[]>(sr.ReadToEnd());

            // For example, entries for slots 1 and 2 of another type and slot 9 of type WT give
            // Meters [1, 2] and TempMeters [9].
            for (int i = 0; i < conf.Length; ++i)
            {
                if (conf[i].Type == SlotType.WT)
                {
                    TempMeters.Add(conf[i].Slot);
                }
                else
                {
                    Meters.Add(conf[i].Slot);
                }
            }

            return true;
        }

        public void PrepareActionAuto(int numberOfPaths, int slotCount, string cultureStr,int MeterSize)
        {
            internalPrepareAction(numberOfPaths, slotCount, cultureStr, MeterSizeConverter.ConvertToMeter(MeterSize));
        }

        /// <summary>
        /// Builds the settings container from the slot configuration and fixed process constants
        /// and hands it to the wrapped control. Any failure is logged, shown and sets IsOnError, so
        /// a polling host sees it.
        /// </summary>
        private void internalPrepareAction(int numberOfPaths, int slotCount, string cultureStr, MeterSize size)
        {
            try


            {
                _logger.Info("PrepareAction [numberOfPaths  = {0},slotCount  = {1},cultureStr  = {2}, size = {3}]", numberOfPaths, slotCount, cultureStr,size);

                List<int> metersSlot = new List<int>();
                List<int> tempMetersSlot = new List<int>();

                // The out parameters replace both lists; when no configuration file exists they
                // come back empty and the container gets no slots.
                loadTempMetersConfig(out metersSlot, out tempMetersSlot);

                // Every numeric process limit here is a constant, so changing one changes every
                // run started through any PrepareAction overload.
                var container = new PreAdjustmentSettingsContainer(
                    numberOfPaths: numberOfPaths,
                    meterSlots: metersSlot.ToArray(),
                    cultureString: cultureStr,
                    tempMeterSlots: tempMetersSlot.ToArray(),
                    size: size,
                    nominalFlowrateQmH: 35.0,
                    mediumTargetFlowrateQmH: 15.0,
                    initialOperationFlowrateQmH: 1.0,
                    preAdjustmentRequiredPulses: 2,
                    preAdjustmentErrorAcceptedPercent: 0.5,
                    useHotBoxForFlushing: true,
                    skipFlushingWhenBoxIsCold: true,
                    temperaturMinBeforeTestC: 12,
                    temperaturMinDuringTestC: 32,
                    flushingDurationForPcbS: 7,
                    flushFlowrateForPcbQmH: 5,
                    temperaturMaxBeforeTestC: 35,
                    temperaturFinalState: 6,
                    adcAverageOverFlow: true,
                    dataTimeoutInMs: 650,
                    systemFlowAdjustmentTimeoutInMs: 200,
                    postAdjustmentDurationInS: 300,
                    waitingBeforeTransmissionInS: 60,
                    lineLossPressureInPa: 9000,
                    preAdjustmentVersion: 2,
                    mgmt_PassingValue: 3,
                    SystemMaxOperatingPressure: 16
                    );

                _logger.Info("SetSettings [" + container.ToString() + "]");


                wrappedControl.SetSettings(container);
            }
            catch (Exception ex)
            {
                _logger.Fatal(ex);
                System.Windows.Forms.MessageBox.Show("FATAL " + ex.Message);
                pollingAction = DataPackage.PollingAction.IsOnError;
            }
        }

        /// <summary>
        /// Converts the host's integer meter size the same way PrepareActionAuto does.
        /// </summary>
        public void PrepareAction(int numberOfPaths, int slotCount, string cultureStr, int MeterSize)
        {
            internalPrepareAction(numberOfPaths, slotCount, cultureStr, MeterSizeConverter.ConvertToMeter(MeterSize));
        }
        /// <summary>
        /// Without a size argument the run uses MeterSize.D19.
        /// </summary>
        public void PrepareAction(int numberOfPaths, int slotCount, string cultureStr)
        {
            internalPrepareAction(numberOfPaths, slotCount, cultureStr, MeterSize.D19);
        }

        /// <summary>
        /// Errors are logged and shown but, unlike in StartAction, leave the polling state
        /// unchanged.
        /// </summary>
        public void EnableMeter(int slot, bool Enabled, string Srn)
        {
            try
            {
                wrappedControl.EnableMeter(slot, Enabled, Srn);
            }
            catch (Exception ex)
            {
                _logger.Fatal(ex);
                System.Windows.Forms.MessageBox.Show("FATAL " + ex.Message);
            }
        }

        /// <summary>
        /// Starts the run prepared by PrepareAction; a failure sets IsOnError.
        /// </summary>
        public void StartAction()
        {
            try
            {
                wrappedControl.AutoStart();
            }
            catch (Exception ex)
            {
                _logger.Fatal(ex);
                System.Windows.Forms.MessageBox.Show("FATAL " + ex.Message);
                pollingAction = DataPackage.PollingAction.IsOnError;
            }
        }

        /// <summary>
        /// The host calls this after performing the flush it read from the getters. Returning to
        /// IsBusy also makes both flush getters return 0 again.
        /// </summary>
        public void SetFlushIsDone()
        {
            wrappedControl?.SetFlushIsDone();
            pollingAction = DataPackage.PollingAction.IsBusy;
        }

        /// <summary>
        /// Answers RequestTemp: the value is passed on and the state returns to IsBusy.
        /// </summary>
        public void SetTestBenchTemp(double Temp)
        {
            wrappedControl?.SetTestBenchTemp(Temp);
            pollingAction = DataPackage.PollingAction.IsBusy;
        }

        public DataPackage.PollingAction GetPollingAction()
        {
            return pollingAction;
        }

        /// <summary>
        /// True only for slots in the list reported at done or abort.
        /// </summary>
        public Boolean GetMeterIsDone(int Slot)
        {

            if (MetersFinallyPassed.Contains(Slot))
            {
                return true;
            }
            return false;
        }
    }
}
