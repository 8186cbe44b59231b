/*
 * Loads the station settings from JSON and writes them back with Update. A copy in the user's
 * application data Genesis folder is preferred, with the given path as is as the fallback. The
 * file constructor copies each property from a deserialized instance, so a new property must also
 * be copied there.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel;
using System.IO;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig
{
    public class ProccessConfig
    {
        public ProccessConfig()
        {
            UseRegisterWatchService = false;
            UseErrorLogger = false;
            AutoUpdateFiles = false;
            ProductionMode = true;
        }

        /// <summary>
        /// When neither file exists, the object keeps its defaults: flags false, URLs null, and
        /// ProductionMode true from its initializer, since only two flags are set before returning.
        /// </summary>
        public ProccessConfig(string file)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", file);
            if (!System.IO.File.Exists(path))
            {
                // This checks the name as given, relative to the working folder unless it is absolute.
                path = file;
                if (!System.IO.File.Exists(path))
                {
                    UseRegisterWatchService = false;
                    UseErrorLogger = false;
                    return;
                }
            }
            using (var inputFileStream = new StreamReader(path))
            {

                ProccessConfig config = JsonConvert.DeserializeObject<ProccessConfig>(inputFileStream.ReadToEnd());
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
            
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis",file);
            // The application data copy is overwritten only if it already exists; otherwise the
            // file is written or created at the bare path.
            if (!System.IO.File.Exists(path))
            {
                path = file;
            }
            System.IO.File.WriteAllText(path, JsonConvert.SerializeObject(this));
        }

        public bool UseRegisterWatchService { get; set; }

        public string RegisterWatchServiceUrl { get; set; }

        public bool UseMinMaxCheck { get; set; }

        public bool UseErrorLogger { get; set; }

        public string ErrorLoggerServiceUrl { get; set; }

        public bool UseCalibrationLogger { get; set; }

        public string CalibrationLoggerServiceUrl { get; set; }

        public bool AutoUpdateFiles { get; set; }

        /// <summary>
        /// Populate makes a JSON file without this key load as true rather than false.
        /// </summary>
        [DefaultValue(true)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        public bool ProductionMode { get; set; } = true;
    }
}
