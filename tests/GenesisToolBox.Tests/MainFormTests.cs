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
    }
}
