using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Jaltelio.Common.CommonCore.Configuration;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Logic.SoftwareAccessHelper;
using MiviZo.GenesisToolBox;
using Xunit;

namespace GenesisToolBox.Tests
{
    [Collection("forms")]
    public class ToolFormTests
    {
        private readonly FormFixture _fixture;

        public ToolFormTests(FormFixture fixture) => _fixture = fixture;

        [Fact]
        public void RegisterHistoryListsWhatWasPosted()
        {
            // AppName and RegisterName give the ident GENESISFLOW_SampleRate that the form shows
            // later, and RegisterAddress keys the first posted value.
            var sampleRate = new RegisterDefinition { AppName = "GENESISFLOW", RegisterName = "SampleRate", AppAddress = 3, RegAddressInApp = 27 };
            // Two values are posted for PCB 000000000901, one for SampleRate and one under another
            // address, so a filtered load shows one row and an unfiltered load shows both.
            Assert.True(LocalWebRequest.PostRequest(ServiceUrls.RegisterWatchServiceUrl() + "FullRegisters?PcbID=000000000901", 2000,
                new List<RegisterToDb> { new RegisterToDb(sampleRate.RegisterAddress, new byte[] { 10 }), new RegisterToDb(new byte[] { 2, 1 }, new byte[] { 8 }) }));
            using (var form = new FrmRegisterHistory("000000000901", sampleRate))
            {
                // the history is loaded as the form opens
                form.ShowAnswering();
                // the register is offered by its name
                Assert.Equal("GENESISFLOW_SampleRate", form.Field<ComboBox>("cbxRegister").Text);
                var grid = form.Field<DataGridView>("dgvHist");
                Assert.Equal(1, grid.Rows.Count);
                // The posted byte 10 appears in the third column as two-digit hex, 0A.
                Assert.Equal("0A", grid.Rows[0].Cells[2].FormattedValue);
            }
            using (var form = new FrmRegisterHistory())
            {
                form.ShowAnswering();
                form.Field<TextBox>("txtPcbId").Text = "000000000901";
                // Opened without a register, the form offers ALL, and loading then lists both
                // posted rows.
                Assert.Equal("ALL", form.Field<ComboBox>("cbxRegister").Text);
                form.Call("btnLoadHistory_Click");
                Assert.Equal(2, form.Field<DataGridView>("dgvHist").Rows.Count);
            }
        }

        [Fact]
        public void CalenderSecondsGoBothWays()
        {
            using (var form = new FrmCalendarSeconds())
            {
                // Seconds count from 2000-01-01 00:00, so 2 January at 01:00 is one day plus one
                // hour: 86400 + 3600 = 90000.
                form.Field<DateTimePicker>("dtpDate").Value = new DateTime(2000, 1, 2);
                form.Field<NumericUpDown>("nudHour").Value = 1;
                form.Call("calc_Click");
                Assert.Equal(90000, form.Field<NumericUpDown>("nudSeconds").Value);
                // The other way round: 2678400 + 7200 + 300 = 2685900 seconds are 31 days, 2 hours
                // and 5 minutes, landing on 1 February at 02:05.
                form.Field<NumericUpDown>("nudSeconds").Value = 86400 * 31 + 7200 + 300;
                form.Call("btnCalDate_Click");
                Assert.Equal(new DateTime(2000, 2, 1), form.Field<DateTimePicker>("dtpDate").Value);
                Assert.Equal(2, form.Field<NumericUpDown>("nudHour").Value);
                Assert.Equal(5, form.Field<NumericUpDown>("nudMinute").Value);
                // The hex bytes are read little-endian: 10-27-00-00 is 0x00002710, which is 10000
                // seconds.
                form.Field<TextBox>("txtHexInput").Text = "10-27-00-00";
                form.Call("btnCalFromHEx_Click");
                Assert.Equal(10000, form.Field<NumericUpDown>("nudSeconds").Value);
                // seconds past the int range still give their date, and no date before 2000 is offered
                form.Field<NumericUpDown>("nudSeconds").Value = 3000000000;
                form.Call("btnCalDate_Click");
                // 3,000,000,000 is above Int32.MaxValue (2,147,483,647), yet it still converts,
                // here to 24 January 2095.
                Assert.Equal(new DateTime(2095, 1, 24), form.Field<DateTimePicker>("dtpDate").Value);
                Assert.Throws<ArgumentOutOfRangeException>(() => form.Field<DateTimePicker>("dtpDate").Value = new DateTime(1999, 12, 31));
            }
        }

        [Fact]
        public void CalibrationResultsFillGridAndDetails()
        {
            // The three calibration paths and the version travel as query parameters, and the load
            // below reads them back for this PCB id.
            var post = ServiceUrls.GenesisMeter() + "PostCalibrationResult?PcbID=000000000902&flowCalibrationPath1=15600&flowCalibrationPath2=15700&flowCalibrationPath3=15800&version=1.2";
            Assert.True(LocalWebRequest.PostRequest(post));
            using (var form = new FrmCalibrationResults())
            {
                form.ShowAnswering();
                Assert.Equal("Calibration Results", form.Text);
                form.Field<TextBox>("txtPcbId").Text = "000000000902";
                form.Call("btnLoadHistory_Click");
                // The second path's value, 15700, comes back as CalFactor2.
                Assert.Equal(15700u, form.CalibrationResults.Single().CalFactor2);
                Assert.Equal(1, form.Field<DataGridView>("dgvCalibrationResults").Rows.Count);
                // selectionChanges is private and takes a row index, so it is invoked directly for
                // row 0 to fill the details grid.
                form.GetType().GetMethod("selectionChanges", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { 0 });
                // The grid's blank new-row placeholder is left out before the Version entry is
                // searched for.
                var details = form.Field<DataGridView>("dgvAdditionalLoginfo").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
                Assert.Contains(details, r => (string)r.Cells[1].Value == "Version" && (string)r.Cells[2].Value == "1.2");
            }
        }

        [Fact]
        public void ConfigurationsShowTheRegisterDefinitions()
        {
            using (var form = new FrmConfigurations())
            {
                form.ShowAnswering();
                // At least nine application rows are expected, and the register grid's first
                // column holds idents such as GENESISFLOW_SampleRate.
                Assert.True(form.Field<DataGridView>("dgvApplications").Rows.Count >= 9);
                Assert.Contains(form.Field<DataGridView>("dgvRegisters").Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == "GENESISFLOW_SampleRate");
            }
        }

        [Fact]
        public void LogFilesAreListedAndShownAndSplit()
        {
            var logs = Path.Combine(_fixture.AppData, "Genesis", "Logs");
            Directory.CreateDirectory(logs);
            var file = Path.Combine(logs, "Test.log");
            File.WriteAllLines(file, Enumerable.Range(1, 25).Select(i => "line " + i));
            using (var form = new FrmLog())
            {
                form.ShowAnswering();
                var list = form.Field<ListBox>("lstFiles");
                // Selecting the file in the list is enough to load its text into txtLog; no button
                // handler is called.
                list.SelectedItem = "Test.log";
                Assert.StartsWith("line 1", form.Field<TextBox>("txtLog").Text);
            }
            // With 10 lines per part, the 25 lines split 10 + 10 + 5 into three parts, the last
            // written as Test_3.log beside the original.
            var parts = FrmLogSplit.SplitFile(file, 10);
            Assert.Equal(3, parts.Count);
            Assert.Equal(new[] { "line 21", "line 22", "line 23", "line 24", "line 25" }, File.ReadAllLines(Path.Combine(logs, "Test_3.log")));
        }

        [Fact]
        public void ToolsWithoutAMeterOrBatchLeaveTheirButtonsUsable()
        {
            var serialConfig = _fixture.WriteSerialConfig();
            try
            {
                using (var form = new FrmRegisterStore())
                {
                    form.ShowAnswering();
                    form.Call("button2_Click_1");
                    // the radio reset without a meter ends black and frees the form
                    form.Call("button5_Click");
                    // IsBusy stays true while the reset runs, and up to 60 seconds are allowed
                    // before the button colour is read.
                    Assert.True(FormExtensions.WaitFor(() => !form.IsBusy, 60000));
                    Assert.Equal(System.Drawing.Color.Black, form.Field<Button>("button5").BackColor);
                    form.Call("btnConnect_Click");
                    // The wait ends on any text containing Connected, which includes the failure
                    // text Not Connected to PCB that is checked next.
                    Assert.True(FormExtensions.WaitFor(() => form.Field<Label>("lblState").Text.Contains("Connected"), 60000));
                    Assert.Equal("Not Connected to PCB", form.Field<Label>("lblState").Text);
                }
                using (var form = new global::GenesisToolBox.FrmLegacyTestApp())
                {
                    form.ShowAnswering();
                    // These handlers only have to run without throwing; nothing is asserted about
                    // them.
                    form.Call("btnshow_Click");
                    form.Call("btnUpdate_Click");
                }
            }
            finally
            {
                File.Delete(serialConfig);
            }
        }

        [Fact]
        public void MappingFormMarriesAndLooksUp()
        {
            using (var form = new FrmResearchMapping())
            {
                form.ShowAnswering();
                form.Field<TextBox>("txtPcbId").Text = "000000000903";
                form.Field<TextBox>("txtSerialNumber").Text = "777001";
                // Marrying links the PCB id in txtPcbId with the serial number in txtSerialNumber
                // through the service.
                form.Call("btnMarry_Click");
                Assert.Equal("Married", form.Field<Label>("lblState").Text);
                // a second marriage: the lookups after it still answer
                form.Field<TextBox>("txtPcbId").Text = "000000000905";
                form.Field<TextBox>("txtSerialNumber").Text = "777002";
                form.Call("btnMarry_Click");
                Assert.Equal("Married", form.Field<Label>("lblState").Text);
                form.Field<TextBox>("txtSerialNumber").Text = "777001";
                form.Field<TextBox>("txtPcbId").Text = "";
                // Looking up by serial number fills txtPcbId with the PCB that was married to
                // 777001.
                form.Call("btnGetPcbId_Click");
                Assert.Equal("000000000903", form.Field<TextBox>("txtPcbId").Text);
                form.Field<TextBox>("txtSerialNumber").Text = "";
                // txtPcbId still holds 000000000903 from the lookup, so this call fills the serial
                // number back in.
                form.Call("btnGetSerialNumber_Click");
                Assert.Equal("777001", form.Field<TextBox>("txtSerialNumber").Text);
                // the serial number is taken: the service's refusal is shown
                form.Field<TextBox>("txtPcbId").Text = "000000000904";
                form.Call("btnMarry_Click");
                // The service's HTTP 409 Conflict refusal ends up in the state label rather than
                // escaping as an exception.
                Assert.Contains("409", form.Field<Label>("lblState").Text);
            }
        }
    }
}
