using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GenesisToolBox.Tests
{
    /// <summary>
    /// A service stand-in on this project's port, and an application-data folder of the tests' own
    /// (no SerialConfig.json in it).
    /// </summary>
    public sealed class FormFixture : IDisposable
    {
        public readonly ServiceStandIn.ServiceStandIn Service;
        public readonly string AppData = Path.Combine(Path.GetTempPath(), "GenesisToolBoxTests" + Guid.NewGuid().ToString("N"));

        public FormFixture()
        {
            Directory.CreateDirectory(AppData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
            Environment.SetEnvironmentVariable("APPDATA", AppData);
            Service = new ServiceStandIn.ServiceStandIn("meters.json", "http://127.0.0.1:5082/");
        }

        /// <summary>Writes a SerialConfig.json whose slot 1 names a port with no meter; returns its path.</summary>
        public string WriteSerialConfig()
        {
            var serialConfig = Path.Combine(AppData, "Genesis", "SerialConfig.json");
            Directory.CreateDirectory(Path.GetDirectoryName(serialConfig));
            File.WriteAllText(serialConfig, "[{\"Slot\":1,\"Request\":{\"PortName\":\"/dev/no-meter\",\"Type\":\"Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts.UartSerialPort\"},\"Type\":0}]");
            return serialConfig;
        }

        public void Dispose()
        {
            Service.Dispose();
        }
    }

    [CollectionDefinition("forms")]
    public class FormCollection : ICollectionFixture<FormFixture>
    {
    }

    public static class FormExtensions
    {
        public static T Field<T>(this object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);

        /// <summary>Pumps the message loop until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return condition();
        }

        public static void Call(this object form, string handler) =>
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });

        /// <summary>Shows the form; message boxes it raises meanwhile are answered with OK and their texts returned.</summary>
        public static string[] ShowAnswering(this Form form)
        {
            var texts = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    // the box's text is a field of its own, not a control
                    texts.Add(string.Join(" ", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))));
                    box.DialogResult = DialogResult.OK;
                    box.Close();
                }
            };
            timer.Start();
            form.Show();
            Application.DoEvents();
            timer.Stop();
            return texts.ToArray();
        }
    }
}
