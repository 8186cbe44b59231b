/*
 * Finds the serial port on which a Genesis meter answers for a given slot, and remembers that port
 * in a JSON slot-config file. ScanAllSerialPorts lists the system ports and appends the port
 * stored for the slot. It then tries ports from the end of the list, so the stored one goes first.
 * Each try builds a GenesisMeter on the port and asks it for its PCB id. Progress and per-port
 * outcomes are raised through OnProcessUpdate. Setting StopPortScan during a scan ends the loop
 * before the next port is tried.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using Newtonsoft.Json;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore.Properties;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Utils.ProcessExec;
using Jaltelio.Common.Utils.ProcessExec.EventArguments;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore
{
    public class MeterPortScanner : IProcessState, IDisposable
    {
        private GenesisMeter _currentGenesis;
        private MeterBatch _meterBatch;
        private readonly string _portType;
        /// <summary>
        /// Set only when a port answers; a scan that finds nothing leaves the previous value in
        /// place.
        /// </summary>
        public string AutoDetectedPortName;
        public bool StopPortScan=false;
        public int NumberOfPorts;
        public int ActualPortCtr;

        public event EventHandler<ProcessExecEventArgs> OnProcessUpdate;

        public string GetPortScanState()
        {
            // E.g. while the third of four ports is tried, this reads as the scan text followed by
            // " 3/4".
            return Resources.StrScanPort + $@" {ActualPortCtr}/{NumberOfPorts}";
        }
        public MeterPortScanner(string portType)
        {
            _portType = portType;
        }

        public void Dispose()
        {
            _meterBatch?.Dispose();
        }

        public bool ScanAllSerialPorts(int slot, string portConfigFilePathName)
        {
            var sp = new SerialPort();
            var portNames = new List<string>();

            // A new batch for each scan. It holds only the meter currently being tried, because it
            // is emptied before each attempt, and it is disposed when the scan ends.
            _meterBatch = new MeterBatch("");

            portNames.AddRange(SerialPort.GetPortNames());
            NumberOfPorts = portNames.Count;
            ActualPortCtr = 0;
            var slotPortConfigList = new List<SlotConfig>();

            if (portConfigFilePathName != null && File.Exists(portConfigFilePathName))
            {
                using (var sr = new StreamReader(portConfigFilePathName))
                {
                    var json = sr.ReadToEnd();
                    slotPortConfigList.AddRange(JsonConvert.DeserializeObject<SlotConfig[]>(json));
                }

                //first connect on the default port
                foreach (var slotPortConfig in slotPortConfigList.Where(slotPortConfig =>
                    slotPortConfig.Slot == slot &&
                    string.IsNullOrEmpty(slotPortConfig.Request.PortName) == false))
                {
                    // Only the first entry for this slot that has a port name is added.
                    // NumberOfPorts grows with it so that progress still reaches 100.
                    NumberOfPorts += 1;
                    portNames.Add(slotPortConfig.Request.PortName);
                    break;
                }
            }
            OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs("", 0, $@"{NumberOfPorts} {Resources.StrPortListDeviceManger}"));

            var found = false;
            StopPortScan = false;

            // Walking from the end tries the stored port first, then the system ports in reverse
            // order.
            for (int i = portNames.Count-1; i >= 0; i--)
            {
                if (StopPortScan)
                {
                    break;
                }

                ActualPortCtr += 1;
                sp.PortName = portNames[i];

                // Percent of ports tried so far, e.g. the third of four ports gives 75.
                var actualCounter = 100d * ActualPortCtr / (NumberOfPorts > 0 ? NumberOfPorts : 1);
                OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs(GetPortScanState(), actualCounter, sp.PortName+": "+Resources.StrPortAccessRequest));
                if (sp.IsOpen)
                {
                    continue;
                }
                PortConfig newPort;
                try
                {
                    _meterBatch.RemoveAllMeters();
                    newPort = new PortConfig
                    {
                        PortName = sp.PortName,
                        Type = this._portType
                    };
                    
                    _currentGenesis = new GenesisMeter(slot, newPort, null, true, null);

                    if (_currentGenesis == null) return false;

                    // These services are switched off on the probe meter before it joins the
                    // batch; detection only calls GetPcbId.
                    _currentGenesis._configuration.UseRegisterWatchService = false;
                    _currentGenesis._configuration.UseMinMaxCheck = false;
                    _currentGenesis._configuration.AutoUpdateFiles = false;

                    _meterBatch.AddMeter(_currentGenesis);
                }
                catch (System.Exception)
                {
                    OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs(GetPortScanState(), actualCounter, sp.PortName + ": " + Resources.StrPortFailedToOpen));
                    continue;
                }

                // A port whose request channel did not open is skipped without a failure message.
                if (_currentGenesis != null && !_currentGenesis.RequestPort.IsOpen()) continue;
                OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs(GetPortScanState(), actualCounter, sp.PortName + ": " + Resources.StrPortSuccessfullyAccessed));

                // An empty PCB id counts as no meter on this port.
                if (_currentGenesis == null || string.Empty == _currentGenesis.GetPcbId(12, 2))
                {
                    OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs(GetPortScanState(), actualCounter, sp.PortName + ": " + Resources.StrRequestPortDetectionFailed));
                    continue;
                }
                {
                    AutoDetectedPortName = sp.PortName;
                    found = true;
                    // The file is rewritten only when this slot and port pair is new and a path
                    // was given. File.WriteAllText creates the file if it does not yet exist.
                    if (slotPortConfigList.Any(c => c.Slot == slot && c.Request.PortName == AutoDetectedPortName) == false)
                    {
                        slotPortConfigList.Add(new SlotConfig
                            {
                                Slot = slot,
                                Request = newPort
                        });

                        var json = JsonConvert.SerializeObject(slotPortConfigList);
                        if (portConfigFilePathName != null) File.WriteAllText(portConfigFilePathName, json);
                    }
                    break;
                }
            }
            // Disposing the batch here also releases the probe meter held for the last port tried.
            sp.Dispose();
            _meterBatch?.Dispose();
            return found;
        }
    }
}
