/*
 * Reads and writes process settings as JSON. The file is looked for first under the user's
 * application-data Genesis folder and then at the name as given. The file constructor deserializes
 * a whole ProcessConfig and copies its fields into this instance, and Update writes this instance
 * back to a path found the same way.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig
{
    public partial class ProcessConfig
    {
        /// <summary>
        /// Populate makes a JSON file with no ProductionMode key load as true instead of false.
        /// </summary>
        [DefaultValue(true)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        public bool ProductionMode { get; set; } = true;

        public ProcessConfig()
        {
            UseRegisterWatchService = false;
            UseErrorLogger = false;
            AutoUpdateFiles = false;
            ProductionMode = true;
        }
        public ProcessConfig(string file)
        {
            var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Genesis", file);
            if (!File.Exists(filePath))
            {
                // Falling back to the bare name lets an absolute or working-directory path be
                // used.
                filePath = file;
                if (!File.Exists(filePath))
                {
                    // With no file at either place, the other settings keep their initial values.
                    UseRegisterWatchService = false;
                    UseErrorLogger = false;
                    return;
                }
            }
            using (StreamReader reader = new StreamReader(filePath))
            {
                ProcessConfig config = JsonConvert.DeserializeObject<ProcessConfig>(reader.ReadToEnd());
                UseRegisterWatchService = config.UseRegisterWatchService;
                RegisterWatchServiceUrl = config.RegisterWatchServiceUrl;
                UseMinMaxCheck = config.UseMinMaxCheck;
                UseErrorLogger = config.UseErrorLogger;
                ErrorLoggerServiceUrl = config.ErrorLoggerServiceUrl;
                UseCalibrationLogger = config.UseCalibrationLogger;
                CalibrationLoggerServiceUrl = config.CalibrationLoggerServiceUrl;
                AutoUpdateFiles = config.AutoUpdateFiles;
                ProductionMode = config.ProductionMode;
            }
        }

        public void Update(string file)
        {
            var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Genesis", file);
            // If there is no application-data copy, the settings are written to the given name,
            // creating that file.
            if (!File.Exists(filePath))
                filePath = file;
            File.WriteAllText(filePath, JsonConvert.SerializeObject(this));
        }
    }
}
