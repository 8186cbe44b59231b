/*
 * Loads and saves options for logging services, limit checks, file updates and production mode
 * from MeterConfig.json. It uses the same two-place lookup as the serial port settings: the
 * Genesis folder under roaming application data first, then the working directory. Update writes
 * identical JSON to both.
 */
using System;
using Newtonsoft.Json;
using System.IO;
using System.ComponentModel;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig
{
    public partial class ProcessConfig
    {
        

        

       
        public Boolean ReadProcessConfig()
        {

            string configFilePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Genesis", "MeterConfig.json");
            if (!System.IO.File.Exists(configFilePath) )
            {
                 configFilePath = "MeterConfig.json";
                 if ( !System.IO.File.Exists(configFilePath))
                 {
                    // When no file exists, only these four options get defaults. The service
                    // addresses, UseMinMaxCheck and UseCalibrationLogger keep what this instance
                    // already held, which is null or false for a new instance.
                    this.UseRegisterWatchService= false;
                    this.UseErrorLogger= false;
                    this.AutoUpdateFiles = false;
                        // Default for production 
                    this.ProductionMode = true;
                    return false;
                    
                 }
            }
            
            using (StreamReader sr = new StreamReader(configFilePath))
            {
                var json = sr.ReadToEnd();
                // The file is read into a separate instance and copied field by field, so a new
                // property must also be copied below or its stored value is ignored.
                var config = JsonConvert.DeserializeObject<ProcessConfig>(json);

                this.UseRegisterWatchService= config.UseRegisterWatchService;
                this.RegisterWatchServiceUrl = config.RegisterWatchServiceUrl;    
                this.UseMinMaxCheck = config.UseMinMaxCheck;      
                this.UseErrorLogger = config.UseErrorLogger;    
                this.ErrorLoggerServiceUrl = config.ErrorLoggerServiceUrl;      
                this.UseCalibrationLogger = config.UseCalibrationLogger;
                this.CalibrationLoggerServiceUrl = config.CalibrationLoggerServiceUrl;
                this.AutoUpdateFiles = config.AutoUpdateFiles;      
                this.ProductionMode = config.ProductionMode;      
                     
                      
            }

            return true;
            
        }


        public Boolean UseRegisterWatchService { get; set; }

        public string RegisterWatchServiceUrl { get; set; }

        public Boolean UseMinMaxCheck { get; set; }

        public Boolean UseErrorLogger { get; set; }

        public string ErrorLoggerServiceUrl { get; set; }

        public Boolean UseCalibrationLogger { get; set; }

        public string CalibrationLoggerServiceUrl { get; set; }

        public Boolean AutoUpdateFiles { get; set; }
        
        public void Update()
        {
            string configFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", "MeterConfig.json");
            // Both files get the same text. A missing Genesis folder is created first.
            Directory.CreateDirectory(Path.GetDirectoryName(configFilePath));
            File.WriteAllText(configFilePath, JsonConvert.SerializeObject(this));
            File.WriteAllText("MeterConfig.json", JsonConvert.SerializeObject(this));   
        }
    }
}
