/*
 * Builds the main menu window of the tool. Each button opens one tool window while the menu hides,
 * and the menu comes back when that window closes. On load it reads the assembly version and
 * checks access. If that check throws, it falls back to an offline mode where only Setup and
 * RegisterStore stay usable. CheckConfigs makes sure the per-user Genesis folder and the logging
 * config exist. It also disables the buttons that depend on the serial config file when that file
 * is missing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GenesisToolBox;
using Jaltelio.Common.Logic.SoftwareAccessHelper;
using Jaltelio.Common.Utils.Logging;
using NLog;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmMainForm : Form
    {
        /// <summary>
        /// Obtained under the name "GenesisToolBox" from NLogHelper; here it is only used to log
        /// the version at construction.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// These buttons are created, placed in the three group boxes and wired to their Click
        /// handlers by InitializeComponent; Load and CheckConfigs only change their Enabled state.
        /// </summary>
        private Button btnConfiguration;
        private Button btnCalender;
        private Button btnFwUpdate;
        private Button btnStreamingQuality;
        private Button btnTempLogger;
        private Button btnRegisterStore;
        private Button btnAlarm;
        private Button btnSetup;
        private Button btnPara;
        private Button btnRegHistory;
        private Button btnCalibrationResult;
        private Button btnRelatePCbID;
        private Button btnPassword;
        private Button BtnFileSplit;
        private Button btnFiles;
        private Button btnLegacyTestApp;
        private Button btnFreeze;
        private Button button1;
        /// <summary>
        /// Set once in the constructor to the per-user path %AppData%\Genesis\SerialConfig.json;
        /// CheckConfigs tests whether it exists to decide whether RegisterStore and Password stay
        /// enabled.
        /// </summary>
        private readonly String _configFile;

        public FrmMainForm()
        {
            // Must run first so the button fields exist before Load or CheckConfigs touch them.
            InitializeComponent();
            _logger = NLogHelper.CreateOrGetLogger("GenesisToolBox");

            var v = Assembly.GetExecutingAssembly().GetName().Version;
            _logger.Info($"GenesisToolBox Version: {v.Major}.{v.Minor}.{v.Build}");
            _configFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", "SerialConfig.json");
        }

        private void btnSetup_Click(object sender, EventArgs e)
        {
            // Every handler below follows the same pattern: show the tool window modeless, hook
            // its Closed event to Form_Closed, then hide this menu.
            var frm = new FrmSetup();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void Form_Closed(object sender, EventArgs e)
        {
            // Shared by every tool window, so closing any of them brings the hidden menu back.
            Show();
        }

        private void btnPassword_Click(object sender, EventArgs e)
        {
            var frm = new FrmPassword();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnRegisterStore_Click(object sender, EventArgs e)
        {
            var frm = new FrmRegisterStore();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void FrmMainForm_Load(object sender, EventArgs e)
        {
            var version = "NA";
            var access = true;
            btnFiles.Enabled = true;

            try
            {
                // Any exception from reading the version or from the access check sends control to
                // the offline branch below instead of ending the load.
                var mainAssembly = Assembly.GetExecutingAssembly().GetName();
                version = $"Version: {mainAssembly.Version.Major}.{mainAssembly.Version.Minor}.{mainAssembly.Version.Build}";
                access = Access.HasAccess(mainAssembly);
            }
            catch (Exception ex)
            {
                DialogResult dialogResult = MessageBox.Show("GenesisToolBox\n\n" +
                                                            "Starting in OfflineMode\n\n" +
                                                            "Your version (" + version + ") could not be verified Error\n\n" + ex.Message);
                // CheckConfigs runs before the loop below, so the loop's settings win.
                // RegisterStore ends up enabled here even when the config file is missing.
                CheckConfigs();

                // Walks two levels, the form's direct children (the group boxes) and their
                // children. It matches buttons by Name, enabling Setup and RegisterStore and
                // disabling every other button found.
                foreach (Control group in Controls)
                {
                    foreach (var item in group.Controls)
                    {
                        var button = item as Button;
                        if (button != null)
                        {
                            button.Enabled = (button.Name == btnSetup.Name || button.Name == btnRegisterStore.Name );
                        }
                    }
                }
                // Leaving here skips the Freeze enable and the CheckConfigs call of the online
                // path.
                return;
            }

            // An expired licence only produces a message; loading continues with the buttons as
            // they are.
            if (!access)
            {
                DialogResult dialogResult = MessageBox.Show("GenesisToolBox\n\n" +
                                                            "Your version licence has expired\n\n" + version);
            }

            if (Debugger.IsAttached)
            {
                btnFiles.Enabled = true;
            }

            // Freeze is disabled in the designer and becomes enabled only on this online path,
            // never in offline mode.
            btnFreeze.Enabled = true;
            CheckConfigs();
        }

        private void CheckConfigs()
        {
            // Both paths sit under the per-user application data folder, next to
            // SerialConfig.json.
            string nlogFile = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Genesis", "NlogConfig.xml");
            string destPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Genesis");

            if (!Directory.Exists(destPath))
            {
                // The folder is created first so the copy below has an existing target directory.
                Directory.CreateDirectory(destPath);
            }

            if (!File.Exists(nlogFile))
            {
                try
                {
                    // The source path is relative, so it resolves against the current working
                    // directory. The copy only happens when the target does not yet exist, so an
                    // edited user copy is kept.
                    File.Copy("NlogConfig.xml", nlogFile);

                }
                catch (Exception)
                {
                    // Any copy failure is reported and swallowed; the config check below still
                    // runs.
                    MessageBox.Show("Unable to create log files!");
                }
            }

            // On the online path, Password and RegisterStore stay disabled until the serial config
            // file exists, which the message asks the user to create through Setup.
            if (!File.Exists(_configFile))
            {
                btnRegisterStore.Enabled = false;
                btnPassword.Enabled = false;
                string message = "Configuration file cannot be found!\nExecute setup.";
                MessageBox.Show(message);
            }
        }

        /// <summary>
        /// This handler is not wired in the designer. The LegacyTestApp button uses
        /// btnLegacyTestApp_Click, which opens the same form.
        /// </summary>
        private void BtnLegacyTestApp_Click(object sender, EventArgs e)
        {
            var frm = new FrmLegacyTestApp();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnAlarm_Click(object sender, EventArgs e)
        {
            var frm = new FrmAlarmMng();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnTempLogger_Click(object sender, EventArgs e)
        {
            var frm = new FrmTempMeter();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnRelatePCbID_Click(object sender, EventArgs e)
        {
            var frm = new FrmResearchMapping();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnStreamingQuality_Click(object sender, EventArgs e)
        {
            var frm = new FrmStreamingQuality();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnFwUpdate_Click(object sender, EventArgs e)
        {
            var frm = new FrmFwUpdate();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnCalender_Click(object sender, EventArgs e)
        {
            var frm = new FrmCalendarSeconds();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnCustomerText_Click(object sender, EventArgs e)
        {
            // The designer wires the Configuration button's Click to this handler.
            var frm = new FrmConfigurations();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnFiles_Click(object sender, EventArgs e)
        {
            var frm = new FrmFileCrud();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnRegHistory_Click(object sender, EventArgs e)
        {
            var frm = new FrmRegisterHistory();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnCalibrationResult_Click(object sender, EventArgs e)
        {
            var frm = new FrmCalibrationResults();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void BtnFileSplit_Click(object sender, EventArgs e)
        {
            var frm = new FrmLogSplit();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();

        }

        private void btnPara_Click(object sender, EventArgs e)
        {
            var frm = new FrmParameterization();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnLegacyTestApp_Click(object sender, EventArgs e)
        {
            var frm = new FrmLegacyTestApp();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void btnFreeze_Click(object sender, EventArgs e)
        {
            var frm = new FrmFrozenMeter();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // button1 carries the text "LogFile" in the designer and opens the log viewer window.
            var frm = new FrmLog();
            frm.Show();
            frm.Closed += Form_Closed;
            Hide();
        }

        private void gbDeveloper_Enter(object sender, EventArgs e)
        {

        }
    }
}
