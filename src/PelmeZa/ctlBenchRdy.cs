/*
 * The bench-ready check of a whole test bench: one ctlMeterReady row per slot, all sharing one
 * MeterBatch. Init builds the rows and starts each row's check; the ICtlTestBench getters answer
 * from the rows' settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Logic.ProductionToProductMapper.Cordonel;
using PelmeZa.DataPackage;
using PelmeZa.Enums;

namespace PelmeZa
{
    [Guid("0D7E4A55-3C1B-4E57-9C1E-6A1D2B7F4C21")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ITestBenchEvents))]
    [ComVisible(true)]
    public partial class ctlBenchRdy : UserControl, ICtlTestBench
    {
        /// <summary>
        /// Starts as an empty batch so that Kill can dispose it even before the first Init.
        /// </summary>
        private MeterBatch _meterBatch = new MeterBatch("");
        /// <summary>
        /// Keyed by slot number, so GetContainer lists settings in ascending slot order and
        /// BenchMeterSize reads the lowest slot's row.
        /// </summary>
        private readonly SortedDictionary<int, ctlMeterReady> _rows = new SortedDictionary<int, ctlMeterReady>();
        /// <summary>
        /// The same instance is returned on every call. Only MeterSize and meterTestSettings are
        /// written here, and the other flags keep whatever the container holds.
        /// </summary>
        private readonly TestSetupContainer _container = new TestSetupContainer();

        public ctlBenchRdy()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One row for each of the slots 1..Slots, each set up from SerialConfig.json and checked.
        /// </summary>
        public void Init(int Slots)
        {
            // Clearing the old rows first lets Init run again. Without it, _rows.Add would throw
            // for a slot that already exists.
            Kill();
            _meterBatch = new MeterBatch("");
            // If Slots is zero or less, no rows are made, though a fresh batch is still created.
            for (var slot = 1; slot <= Slots; slot++)
            {
                var row = new ctlMeterReady();
                // Rows stack by their own height; a row height of 40 would put slot 3 at Top 80.
                row.Top = (slot - 1) * row.Height;
                pnlRows.Controls.Add(row);
                _rows.Add(slot, row);
                // The row gets its slot and the shared batch before it is added to that batch and
                // started.
                row.SetSlot(slot, _meterBatch);
                row.AddToBatch();
                row.Start();
            }
        }

        /// <summary>
        /// Callers that kept an earlier result see it change, because the container is refreshed in
        /// place.
        /// </summary>
        public TestSetupContainer GetContainer()
        {
            _container.MeterSize = BenchMeterSize();
            // ToArray takes the rows' current values at the moment of the call; later changes in a
            // row are not reflected until the next call.
            _container.meterTestSettings = _rows.Select(r => new MeterTestSettings
            {
                Slot = r.Key,
                SerialNr = r.Value.GetSerialNumber(),
                FlowAdjustment = r.Value.GetFlowCalibration(),
                FlowAdjustmentTarget = r.Value.GetCalibrationTarget(),
                PreAdjustment = r.Value.GetPreadjustmentValue()
            }).ToArray();
            return _container;
        }

        /// <summary>
        /// After Kill, the getters see no rows, and GetContainer yields an empty settings array.
        /// </summary>
        public void Kill()
        {
            foreach (var row in _rows.Values)
            {
                pnlRows.Controls.Remove(row);
                row.Dispose();
            }
            _rows.Clear();
            _meterBatch.Dispose();
        }

        public bool GetWatingForDecision() => _container.WatingForDecision;
        public bool GetDirectStart() => _container.DirectStart;
        public TempSouceType GetTempSouce() => _container.TempSouce;
        /// <summary>
        /// With no rows, FirstOrDefault yields the default MeterSize value before conversion.
        /// </summary>
        public int GetMeterSize() => MeterSizeConverter.ConvertToOrder(BenchMeterSize());

        /// <summary>The bench tests one size: the first row's.</summary>
        private MeterSize BenchMeterSize() => _rows.Values.Select(r => r.Metersize).FirstOrDefault();
        public int GetDelayInSBeforStart() => _container.DelayInSBeforStart;
        public bool GetAllChanelsRequired() => _container.AllChanelsRequired;
        public bool GetProductionMode() => _container.ProductionMode;

        /// <summary>
        /// Slots that have no row, such as 0 or a number above the count given to Init, give false,
        /// an empty string or 0 instead of throwing.
        /// </summary>
        public bool GetSlotPresent(int slot) => _rows.TryGetValue(slot, out var row) && row.IsPresent();
        public string GetSlotSerialNr(int slot) => _rows.TryGetValue(slot, out var row) ? row.GetSerialNumber() : string.Empty;
        public bool GetSlotFlowAdjustment(int slot) => _rows.TryGetValue(slot, out var row) && row.GetFlowCalibration();
        public decimal GetFlowAdjustmentTarget(int slot) => _rows.TryGetValue(slot, out var row) ? row.GetCalibrationTarget() : 0;
        public bool GetPreAdjustment(int slot) => _rows.TryGetValue(slot, out var row) && row.GetPreadjustmentValue();
        /// <summary>
        /// With no rows, Any gives false.
        /// </summary>
        public bool GetSlotFlowAdjustmentAny() => _rows.Values.Any(r => r.GetFlowCalibration());
        public bool GetPreAdjustmentAny() => _rows.Values.Any(r => r.GetPreadjustmentValue());
    }
}
