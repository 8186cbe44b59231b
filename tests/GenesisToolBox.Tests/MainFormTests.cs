/*
 * Drives the main window inside the shared "forms" fixture, whose temporary application-data
 * folder starts without SerialConfig.json. One test shows the window as it is and checks the
 * licence messages, the seeded log configuration and which buttons stay enabled. The other writes
 * a SerialConfig.json first, then clicks every enabled button, expecting each one to hide the main
 * window, open one more form and bring the main window back when that form closes.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MiviZo.GenesisToolBox;
using Xunit;

namespace GenesisToolBox.Tests
{
    [Collection("forms")]
    public class MainFormTests
    {
        private readonly FormFixture _fixture;

        public MainFormTests(FormFixture fixture) => _fixture = fixture;

        [Fact]
        public void RefusedLicenceWithoutSerialConfigLeavesSetupButNotRegisterStore()
        {
            using (var form = new FrmMainForm())
            {
                // Message boxes raised while the window shows are closed with OK, and their texts
                // are kept for the asserts below.
                var messages = form.ShowAnswering();
                Assert.Contains(messages, m => m.Contains("licence has expired"));
                Assert.Contains(messages, m => m.Contains("Execute setup"));
                Assert.True(form.Field<Button>("btnSetup").Enabled);
                Assert.True(form.Field<Button>("btnFreeze").Enabled);
                Assert.False(form.Field<Button>("btnRegisterStore").Enabled);
                Assert.False(form.Field<Button>("btnPassword").Enabled);
                // the log configuration is seeded into the Genesis folder
                Assert.True(File.Exists(Path.Combine(_fixture.AppData, "Genesis", "NlogConfig.xml")));
            }
        }

        [Fact]
        public void EachEnabledButtonOpensItsForm()
        {
            var serialConfig = _fixture.WriteSerialConfig();
            try
            {
                using (var form = new FrmMainForm())
                {
                    form.ShowAnswering();
                    // Only buttons one level down, inside the form's direct child controls, are
                    // gathered, and of those only the ones enabled once the config exists.
                    var buttons = form.Controls.Cast<Control>().SelectMany(g => g.Controls.OfType<Button>()).Where(b => b.Enabled).ToList();
                    Assert.Contains(buttons, b => b.Name == "btnRegisterStore");
                    foreach (var button in buttons)
                    {
                        var before = Application.OpenForms.Count;
                        button.PerformClick();
                        // The newest entry of Application.OpenForms is taken as the opened tool;
                        // the count check next confirms that a form was actually added.
                        var opened = Application.OpenForms.Cast<Form>().Last();
                        Assert.True(Application.OpenForms.Count > before, button.Name + " opened nothing");
                        Assert.False(form.Visible);
                        opened.Close();
                        Application.DoEvents();
                        // closing the tool brings the main window back
                        Assert.True(form.Visible, button.Name);
                    }
                }
            }
            finally
            {
                // Deleted even when an assert fails, so later tests in the collection again start
                // without a SerialConfig.json.
                File.Delete(serialConfig);
            }
        }
    }
}
