/*
 * What the meter tools share: the slots of SerialConfig.json, and a meter of a slot set up,
 * added to the tool's batch and logged in, as FrmRegisterStore connects one.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Newtonsoft.Json;

namespace MiviZo.GenesisToolBox
{
    internal static class MeterSlots
    {
        public static string GenesisFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis");

        public static string SerialConfigFile => Path.Combine(GenesisFolder, "SerialConfig.json");

        /// <summary>Fills the box with the slots of SerialConfig.json and selects the first.</summary>
        public static void Fill(ComboBox slots)
        {
            slots.Items.Clear();
            if (!File.Exists(SerialConfigFile))
                return;
            foreach (var slot in JsonConvert.DeserializeObject<SlotConfig[]>(File.ReadAllText(SerialConfigFile)).Select(s => s.Slot))
                slots.Items.Add(slot);
            if (slots.Items.Count > 0)
                slots.SelectedIndex = 0;
        }

        /// <summary>
        /// The batch's meter is replaced by a new one on the slot; the login's result is the
        /// meter's IsLoggedOn.
        /// </summary>
        public static T Connect<T>(MeterBatch batch, int slot) where T : GenesisMeter, new()
        {
            batch.RemoveAllMeters();
            var meter = new T();
            meter.SetupFromConfigFile(slot, true);
            meter.EnableAutoLogon();
            batch.AddMeter(meter);
            meter.Login();
            return meter;
        }

        /// <summary>What a tool shows after connecting.</summary>
        public static string LoginState(GenesisMeter meter) => meter.IsLoggedOn ? $"Logged on: {meter.PcbId}" : "Login failed";
    }
}
