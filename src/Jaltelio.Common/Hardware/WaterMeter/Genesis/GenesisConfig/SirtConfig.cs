/*
 * Loads and saves the test box serial ports, service ports, box number and station id as JSON.
 * ReadSirtConfig checks the Genesis folder under roaming application data first, then the working
 * directory, and copies the values it reads onto this instance. Update writes the same JSON to
 * both places.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig
{
    public class SirtConfig
    {
        

        public Boolean ReadSirtConfig()
        {

            string configFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", "SirtConfig.json");
            // A relative file name resolves against the current working directory, so the result
            // depends on where the process was started.
            if (!System.IO.File.Exists(configFilePath) )
            {
                configFilePath = "SirtConfig.json";
                if (!System.IO.File.Exists(configFilePath))
                {
                    // With neither file present, every setting is cleared to null and false is
                    // returned, so callers can tell that nothing was loaded.
                    this.SirtComport433MHz = null;
                    this.SirtComport868MHz = null;
                    this.ServiceSirtComport868MHz= null;
                    this.ServiceSirtComport433MHz = null;
                    this.SirtBoxNo= null;
                    this.StationId= null;
                    return false;
                }
            }

             
           
             using (StreamReader sr = new StreamReader(configFilePath))
            {
                var json = sr.ReadToEnd();
                // Malformed JSON throws here and the exception leaves the method, while properties
                // missing from the file come back null.
                var config = JsonConvert.DeserializeObject<SirtConfig>(json);
                this.SirtComport433MHz = config.SirtComport433MHz;
                this.SirtComport868MHz = config.SirtComport868MHz;
                this.ServiceSirtComport433MHz =config.ServiceSirtComport433MHz;
                this.ServiceSirtComport868MHz = config.ServiceSirtComport868MHz;
                this.SirtBoxNo = config.SirtBoxNo;
                this.StationId = config.StationId;
             }
            return true;
        }

        public string SirtComport433MHz { get; set; }

        public string SirtComport868MHz { get; set; }

        public int? SirtBoxNo { get; set; }

        public int? StationId { get; set; }

        public string ServiceSirtComport433MHz { get; set; }

        public string ServiceSirtComport868MHz { get; set; }

        public void Update()
        {
            string configFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", "SirtConfig.json");
            // The Genesis folder is created first, as on a machine where nothing was saved yet.
            Directory.CreateDirectory(Path.GetDirectoryName(configFilePath));
            File.WriteAllText(configFilePath, JsonConvert.SerializeObject(this));
            File.WriteAllText("SirtConfig.json", JsonConvert.SerializeObject(this));   
        }

        
    }
}
