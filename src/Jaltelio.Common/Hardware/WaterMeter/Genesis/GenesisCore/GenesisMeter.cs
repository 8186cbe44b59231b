using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Timers;
using System.Reflection;
using Logic.ProductionToProductMapper.Cordonel;
using Newtonsoft.Json;
using NLog;
using Timer = System.Timers.Timer;
using System.Security;
using Jaltelio.Common.CommonCore.Consts;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.MeasurementRecords;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications.Const;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig.Const;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.ProtocolCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Consts;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.StreamingProtocol;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.Consts;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.EventArguments;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters;
using Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;
using Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts;
using Jaltelio.Common.CommonCore.Configuration;
using Jaltelio.Common.CommonCore.ThreadWatcher;
using Jaltelio.Common.Logic.ProductionOrderCore.File;
using Jaltelio.Common.Logic.RelatePcb;
using Jaltelio.Common.Logic.SoftwareAccessHelper;
using Jaltelio.Common.Metrology.Measurements;
using Jaltelio.Common.Metrology.Measurements.Consts;
using Jaltelio.Common.Utils.ByteArrayStyle;
using Jaltelio.Common.Utils.Logging;
using PortConfig = Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig.PortConfig;
using ProcessState = Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.Consts.ProcessState;
using SlotConfig = Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig.SlotConfig;
using Access = Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.Access;


namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore
{
    [
      ComVisible(true)
      , ComSourceInterfaces(typeof(IMeterEvents))
      , Guid("767AEE0F-7321-4ABF-9196-05CC249009B2")
      , ClassInterface(ClassInterfaceType.None)
    ]
    public class GenesisMeter : IMeter, IDisposable, IMeterEvents, IWaterMeterWithRegisters
    {
        [Flags]
        public enum Alarm
        {
            REBOOT = 0x0001,
            LOW_BATTERY = 0x0002,
            EMPTY_PIPE = 0x0010,
            NO_FLOW = 0x0020,
            REVERSE_FLOW = 0x0040,
            SUSPECT_LEAK = 0x0080,
            BROKEN_PIPE = 0x0100,
            LOW_PRESSURE = 0x0200,
            HIGH_PRESSURE = 0x0400,
            LOW_TEMPERATURE = 0x0800,
            HIGH_TEMPERATURE = 0x1000,
            RADIO_ERROR = 0x2000,
            METROLOGY_PARAMS = 0x4000,
            METROLOGY_MEASURE = 0x8000,
            ALL = 0xFFFFFF
        }

        public Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol.ITransmitProtocol TransmitProtocol;
        private Thread _keepSessionThread;
        private Timer _keepSessionTimer;

        private readonly AutoResetEvent _onSyncKeepSessionThread = new AutoResetEvent(false);
        private readonly CancellationTokenSource _keepSessionToken = new CancellationTokenSource();

        private ILogger _logger;
        private ILogger _loggerRawData;
        private const int LoginLvl = 8;
        private const int LogoutLvl = 0;
        public ProcessConfig _configuration = new ProcessConfig();
        private string _password;
        private bool _autoLogon;
        private bool _enableRawDataLogging;
        public RequestProtocol RequestProtocol;
        public StreamingProtocol StreamingProtocol;

        private string _serialNumber = "";

        public int IntermediateUpdateTimeS { get; set; } = CommunicationConfig.MeasurementUpdateTimeS;

        public bool IsDevelopmentUsage { get; set; } = false;

        private readonly MeterRegisters _configRegister = new MeterRegisters();
        private readonly List<ApplicationDefinition> _configApplications = new List<ApplicationDefinition>();
        private ProcessState _myProcessStatus;
        private ErrorState _myErrorState;
        public EventHandler<AuthorizationRequiredEventArgs> OnAuthorizationRequired;
        private int _backupLoginLvl;
        public string CoreRevision;
        public string RegionRadio;

        public bool SkipPreparationForTestBench { get; set; } = false;
        private string _currentActionText = "";
        public List<MeterApplications> MeterAppListVersion = new List<MeterApplications>();
        private readonly CalibFactor[] _calibFactor = new CalibFactor[MeterConfig.CalibChannels];

        private readonly string[] _registersToStoreCalibFactor =
        {
            Register.Genesisflow.CalFactor1,
            Register.Genesisflow.CalFactor2,
            Register.Genesisflow.CalFactor3
        };

        public byte MetrologyUpgradePermission;
        private const bool QualityWatchMode = false;
        private List<IMeasurement> _listOfIMeasurement = new List<IMeasurement>();
        public bool AllChannelsRequired = true;

        public GenesisMeter()
        {
            SetLogger();
        }

        public GenesisMeter(int slot, PortConfig? requestPort, PortConfig? streamingPort,
         bool ignoreCorruptedData = true, string password = null)
        {
            _logger = NLogHelper.CreateOrGetMultiLogger($"Slot:{slot}", "Slot", "Meter", "MeterBase", "MeterBase");
            SetupGenesisMeter(slot, requestPort, streamingPort, ignoreCorruptedData, password);
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                _serialNumber = value;
                SetLogger();
            }
        }

        public int Slot { get; set; }
        public string PcbId { get; private set; }

        public IPort RequestPort { get; private set; }

        public IPort StreamingPort { get; private set; }

        public event EventHandler<RequestResponseDataEventArgs> OnRequestRecordReceived;

        public void SetConfigRegisterDefinitions(List<IRegister> allRegisters)
        {
            _configRegister.AddRegistersDefinitions(allRegisters);
        }

        private void SetConfigApplicationDefinitions(List<ApplicationDefinition> allApplications)
        {
            foreach (var app in allApplications)
            {
                try
                {
                    if (app != null)
                        _configApplications.Add(app);
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        public MeterRegisters GetConfigRegistersDefinitions()
        {
            return _configRegister;
        }

        /// <summary>
        /// The file next to the program takes precedence over the one in ApplicationData. An update
        /// from the file service overwrites it, and its creation time is set to the upload date so
        /// the next update check can compare dates.
        /// </summary>
        void IWaterMeterWithRegisters.LoadConfiguration(string location)
        {
            var filename = "configuration.json";
            var path = Path.Combine(location, filename);
            var configFileDef = new FileInfo(path);
            if (!configFileDef.Exists)
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "Genesis",
                    filename);
                configFileDef = new FileInfo(path);
                if (!configFileDef.Exists)
                {
                    _logger.Fatal($"Slot:{Slot} - Missing register definition file (configuration.json). Search location: {path}");
                    throw new ApplicationException("Missing register definition file (configuration.json). Setup is invalid!");
                }
            }
            try
            {
                _logger.Trace($"Slot:{Slot} - Registers definitions loaded from {path}");
                if(_configuration.AutoUpdateFiles)
                {
                    _logger.Trace($"Slot:{Slot} - Check for updates of {path}");
                    var configFileInfoDef = new FileInfo(path);
                    try
                    {
                        var result = LocalWebRequest.GetRequest(
                            ServiceUrls.FileContentControllerUrl() + "GetUpdateFileContent?FileName=" +
                            configFileInfoDef.Name + "&ClientFileDate=" +
                            configFileInfoDef.CreationTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + "&isDeveloper=0", 5000);

                        // An empty or "" response means the file is already current.
                        if (!string.IsNullOrEmpty(result.Trim('"')))
                        {
                            var newRegisterDefinition = JsonConvert.DeserializeObject<BaseFile>(result);
                            _logger.Trace($"Slot:{Slot} - Updated register definitions File");

                            File.WriteAllText(path, newRegisterDefinition.FileContent);
                            File.SetCreationTime(path, newRegisterDefinition.UploadDate.Value.UtcDateTime);
                        }
                        else
                        {
                            _logger.Trace($"Slot:{Slot} - Update not needed. Register definition file is up to date.");
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, $"Slot:{Slot} - Register definition file update went wrong.");
                    }
                }
                _logger.Trace($"Slot:{Slot} - Registers definitions loaded from {path}");
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, $"Slot:{Slot} - Register definition file update went wrong.");
            }

            var config = new GenesisConfigurationReader(path);
            SetConfigRegisterDefinitions(config.ConfigRegistersDefinitions);
            SetConfigApplicationDefinitions(config.ConfigApplicationDefinitions);
        }

        event EventHandler IMeter.OnDisposeCompleted { add { } remove { } }

        public event EventHandler OnCalibCompleted;
        public event EventHandler OnErrorStatusChanged;
        public event EventHandler OnProcessStatusChanged;
        public event EventHandler OnCalibInitCompleted;
        public event EventHandler OnInitCompleted;
        public event EventHandler OnMeasurementInitCompleted;
        public event EventHandler OnMeasurementCompleted;

        public ProcessState ProcessStatus
        {
            get { return _myProcessStatus; }
            set
            {
                // Events fire only on a real change; setting the same state again is ignored.
                if (_myProcessStatus == value)
                {
                    return;
                }
                _myProcessStatus = value;
                Invoker(OnProcessStatusChanged);
                switch (value)
                {
                    case ProcessState.INIT_COMPLETE:
                        Invoker(OnInitCompleted);
                        break;
                    case ProcessState.MEASURE_INIT_COMPLETE:
                        Invoker(OnMeasurementInitCompleted);
                        break;
                    case ProcessState.MEASURE_COMPLETE:
                        Invoker(OnMeasurementCompleted);
                        break;
                    case ProcessState.CALIB_INIT_COMPLETE:
                        Invoker(OnCalibInitCompleted);
                        break;
                    case ProcessState.CALIB_COMPLETE:
                        Invoker(OnCalibCompleted);
                        break;
                    case ProcessState.UNDEFINED:
                        break;
                    case ProcessState.INIT_ONGOING:
                        break;
                    case ProcessState.MEASURE_INIT_ONGOING:
                        break;
                    case ProcessState.CALIB_INIT_ONGOING:
                        break;
                    case ProcessState.CALIB_ONGOING:
                        break;
                    default:
                        // Any new ProcessState value must be added to this switch, or setting it
                        // throws.
                        throw new OverflowException("Genesis measurement unknown process status");
                }
            }
        }

        public ErrorState ErrorStatus
        {
            get { return _myErrorState; }
            set
            {
                _myErrorState = value;
                Invoker(OnErrorStatusChanged);
            }
        }

        public bool IsLoggedOn { get; private set; }

        public string CurrentActionText
        {
            get => _currentActionText;
            set
            {
                _currentActionText = value;
                SetLogger();
            }
        }

        public void SetupFromConfigFile(int slot, bool ignoreCorruptedData = true)
        {
            SetupFromConfigFile(slot, ignoreCorruptedData, true, true);
        }

        public void SetupFromConfigFile(int slot, bool ignoreCorruptedData, bool useRequest, bool useStreaming)
        {
            Slot = slot;
            SetLogger();

            var configFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Genesis",
                "SerialConfig.json");
            if (!File.Exists(configFile))
            {
                configFile = "SerialConfig.json";
                if (!File.Exists(configFile))
                {
                    throw new ApplicationException("Configuration file " + configFile + " not found ");
                }
            }

            var reader = new StreamReader(configFile);
            var slots = JsonConvert.DeserializeObject<SlotConfig[]>(reader.ReadToEnd());
            var config = slots.FirstOrDefault(t => t.Slot == slot);
            if (config == null)
            {
                throw new ApplicationException($"Slot:{slot} - File " + "SerialConfig.json does not contain valid configuration");
            }

            _logger.Debug($"Slot:{slot} - Configuration loaded");

            if (!useRequest)
            {
                SetupGenesisMeter(slot, null, config.Streaming, ignoreCorruptedData, "");
            }
            else if (!useStreaming)
            {
                SetupGenesisMeter(slot, config.Request, null, ignoreCorruptedData, "");
            }
            else
            {
                SetupGenesisMeter(slot, config.Request, config.Streaming, ignoreCorruptedData, "");
            }
        }

        private void SetLogger()
        {
            if (_logger != null)
            {
                LogManager.Flush();
            }

            if (string.IsNullOrEmpty(CurrentActionText))
            {
                _logger = NLogHelper.CreateOrGetMultiLogger($"Slot:{Slot}", "", "Meter", "MeterBase", "MeterBase");
            }
            else
            {
                var myId = !string.IsNullOrEmpty(SerialNumber) ? "SN" + SerialNumber : "PCB" + PcbId;

                _logger = NLogHelper.CreateOrGetMultiLogger($"Slot:{Slot}_{myId}_{CurrentActionText}", "Slot", "Meter", "MeterBase", "MeterBase");
                if (StreamingPort != null && (StreamingPort is LedSerialPort))
                {
                    var ident = "LedRawData_Slot_" + Slot + "_" + myId + "_" + CurrentActionText;
                    ((LedSerialPort)StreamingPort).Ident = ident;
                    ((LedSerialPort)StreamingPort).RefreshLogger();
                }
            }
        }

        public void SetupGenesisMeter(int slot, PortConfig? requestPort, PortConfig? streamingPort,
        bool ignoreCorruptedData = true, string password = "")
        {
            Slot = slot;
            SetLogger();
            _password = password;

            if (requestPort.HasValue)
            {
                if (requestPort.Value.Type == "Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts.RfidSerialPort")
                {
                    var ident = $"Slot:{Slot}, Port:{requestPort.Value.PortName}, Protocol:Request, Type:RFID -";
                    RequestProtocol = new RequestProtocol(ident);

                    TransmitProtocol = new Hardware.Interfaces.Protocols.TransmitProtocol.RfidTransmitProtocol(requestPort.Value.PortName);
                    RequestProtocol.SetTransmitProtocol(TransmitProtocol);

                    RequestPort = new RfidSerialPort(ident, requestPort.Value.GetSerialPort(), TransmitProtocol.GetTransmitPortSettings());
                }
                else if (requestPort.Value.Type == "Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts.UartSerialPort")
                {
                    var ident = $"Slot:{Slot}, Port:{requestPort.Value.PortName}, Protocol:Request, Type:UART -";
                    RequestProtocol = new RequestProtocol(ident);

                    TransmitProtocol = new Hardware.Interfaces.Protocols.TransmitProtocol.UartTransmitProtocol(requestPort.Value.PortName);
                    RequestProtocol.SetTransmitProtocol(TransmitProtocol);

                    RequestPort = new UartSerialPort(ident, requestPort.Value.GetSerialPort(), TransmitProtocol.GetTransmitPortSettings());
                }
                else if (requestPort.Value.Type == "Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts.IrdaSerialPort")
                {
                    var ident = $"Slot:{Slot}, Port:{requestPort.Value.PortName}, Protocol:Request, Type:IrDA -";
                    RequestProtocol = new RequestProtocol(ident);

                    TransmitProtocol = new Hardware.Interfaces.Protocols.TransmitProtocol.IrdaTransmitProtocol(requestPort.Value.PortName);
                    RequestProtocol.SetTransmitProtocol(TransmitProtocol);

                    RequestPort = new IrdaSerialPort(ident, requestPort.Value.GetSerialPort(), TransmitProtocol.GetTransmitPortSettings());
                }
            }

            if (streamingPort.HasValue)
            {
                var transmitProtocol = new Hardware.Interfaces.Protocols.TransmitProtocol.LedTransmitProtocol(streamingPort.Value.PortName);
                var ident = string.Format("Slot:{0}/{1}-Protocol:LED", Slot, streamingPort.Value.PortName);

                //streaming protocol config (no config needed)
                StreamingPort = new LedSerialPort(ident, streamingPort.Value.GetSerialPort(), transmitProtocol.GetTransmitPortSettings());
                StreamingProtocol = new StreamingProtocol(ident, ignoreCorruptedData);
            }
            _configuration = new ProcessConfig("MeterConfig.json");
            _logger.Debug($"Slot:{Slot} - Setup done");
        }

        public void ConnectMeter()
        {
            if (RequestPort != null)
            {
                LinkPortToProtocol(RequestPort, RequestProtocol);
                _logger.Trace($"Slot:{Slot} - RequestPort and RequestProtocol linked");
                RequestProtocol.OnMeterRegisterUpdated += RequestProtocol_MeterRegisterUpdated;
                RequestProtocol.OnRecordIsDecoded += RequestProtocol_ApplyDecodedRecord;
                RequestProtocol.OnAuthorizationGrant += RequestProtocol_AuthorizationGrant;
            }

            if (StreamingPort != null)
            {
                LinkPortToProtocol(StreamingPort, StreamingProtocol);
                _logger.Trace($"Slot:{Slot} - StreamingPort and StreamingProtocol linked");
                StreamingProtocol.OnRecordIsDecoded += StreamingProtocol_ApplyDecodedRecord;
            }

            _logger.Debug($"Slot:{Slot} - Connected and communication started");
        }

        public void LinkPortToProtocol(IPort port, IProtocol protocol)
        {
            if (port == null)
            {
                return;
            }

            port.OnRawRecordReceived += (o, rawMsg) => { protocol.FillDecodingBuffer(rawMsg); };
            try
            {
                if (!port.IsOpen())
                {
                    port.Open();
                }
            }
            catch (Exception exp)
            {
                throw new ApplicationException("Cannot Open Comport. Check TaskManager for other Genesis relevant programs and close them. Also check if the comport is valid! " +
                                               Environment.NewLine + exp.Message);
            }
            protocol.OnRecordReadyToSend += (o, dataToSend) =>
            {
                var data = (List<byte>)dataToSend.GetData();
                port.PortWrite(data.ToArray());
            };
        }

        public void SyncStreamingBuffer(SyncMarkRecord markRecord)
        {
            if (StreamingPort == null)
            {
                throw new ApplicationException("Synchronization not possible due to undefined streaming port");
            }
            StreamingPort.SynchronizeReceiveBuffer(markRecord);
        }

        private void RequestProtocol_AuthorizationGrant(object sender, EventArgs e)
        {
            _logger.Debug($"Slot:{Slot} - Authorization succeeded");
        }

        private void Invoker(EventHandler handler, object sender = null, EventArgs e = null)
        {
            if (handler != null)
            {
                if (sender == null)
                {
                    sender = this;
                }
                if (e == null)
                {
                    e = new EventArgs();
                }
                handler(sender, e);
            }
        }

        private void StreamingProtocol_ApplyDecodedRecord(object sender, BaseDataEventArgs e)
        {
            var record = e.GetEventData();
            if (record is IMeasurementRecord)
            {
                if (record is FlowTestRecord)
                {
                    if (((FlowTestRecord)record).IsValid == false)
                    {
                        return;
                    }
                }
                if (record is CalibrationRecord)
                {
                    if (((CalibrationRecord)record).IsValid == false)
                    {
                        return;
                    }
                }

                AddData((IMeasurementRecord)record);
            }
        }

        private void RequestProtocol_ApplyDecodedRecord(object sender, BaseDataEventArgs e)
        {
            if (e is RequestResponseDataEventArgs)
            {
                OnRequestRecordReceived?.Invoke(sender, (RequestResponseDataEventArgs)e);
            }
        }

        public RequestRecord QueryCaps()
        {
            _logger.Debug($"Slot:{Slot} - Request capabilities");
            return RequestProtocol.CommandToMeter(Commands.QueryCaps, null, null);
        }

        public bool PrivilegeCommandToMeter(int loginLvl, bool runImmediately = true)
        {
            _logger.Debug($"Slot:{Slot} - Set privilege login level({loginLvl})");
            _backupLoginLvl = loginLvl;
            var loginSucceeded = WriteRegister(Register.Configexchange.Privilege, loginLvl, true);
            if (!runImmediately)
            {
                return true;
            }
            RequestProtocolProcess();
            return loginSucceeded;
        }

        /// <summary>
        /// The keep-session loop is stopped first, so that it cannot send traffic in the middle of
        /// the login. It is restarted afterwards, but only if auto logon is still enabled.
        /// </summary>
        private RequestRecord LoginCommandToMeter(string password, bool runImmediately = true)
        {
            var passwordReg = _configRegister.GetRegisterDefinitionByName(Register.Configexchange.Password);

            var autoLogon = _autoLogon;
            StopKeepSession();

            if (string.IsNullOrEmpty(password))
            {
                password = _password;
            }
            if (string.IsNullOrEmpty(password))
            {
                throw new AuthenticationException("Password is empty");
            }
            _password = password;

            _logger.Debug($"Slot:{Slot} - Login with password");
            // The password is sent as ASCII in a single fixed-length long write.
            var record = RequestProtocol.CommandToMeter(Commands.MultipleWriteData, passwordReg,
                Encoding.ASCII.GetBytes(password), null, true, CommunicationConfig.SkipRetryErrorCode);

            if (runImmediately)
            {
                RequestProtocolProcess();
            }

            _autoLogon = autoLogon;
            StartKeepSession();

            return record;
        }

        public bool ReLogin()
        {
            return string.IsNullOrEmpty(_password) ? Login() : Login(_password);
        }

        /// <summary>
        /// The PCB ID is read first because the password service and the offline file are both
        /// keyed by it. A short ID gets one delayed re-read, and an empty second read aborts the
        /// login.
        /// </summary>
        public bool Login()
        {
            var url = ServiceUrls.GenesisGetPasswordServiceUrl();
            string password;

            var pcbId = GetPcbId(12, 2);
            if (string.IsNullOrEmpty(pcbId) || pcbId.Count() < 8)
            {
                if (pcbId.Count() < 8)
                {
                    Thread.Sleep(250);
                }
                if (string.IsNullOrEmpty(GetPcbId(12, 2)))
                {
                    return false;
                }
            }
            url += PcbId;

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);

                var response = (HttpWebResponse)request.GetResponse();
                var responseStream = response.GetResponseStream();
                if (responseStream == null)
                {
                    throw new InvalidOperationException();
                }

                using (var reader = new StreamReader(responseStream))
                {
                    password = reader.ReadToEnd();
                    password = password.Trim('"');
                }

                _logger.Info($"Slot:{Slot} - Got password from GenesisPasswordServiceUrl, URL({url})");
            }
            catch (Exception exp)
            {
                _logger.Info($"Slot:{Slot} - Cannot get password from GenesisPasswordService, " + "URL(" + url + "), Error(" + exp.Message + ")");
                // Fallback path: if OfflineFile.json has no entry for this PCB, the password stays
                // null, and Login(null) throws an AuthenticationException unless a password was
                // already stored.
                var passwordList = JsonConvert.DeserializeObject<List<OfflinePasswordItem>>(File.ReadAllText("OfflineFile.json"));
                password = passwordList.FirstOrDefault(x => x.PcbId == PcbId)?.Password;
                if (!string.IsNullOrEmpty(password))
                {
                    _logger.Info($"Slot:{Slot} - Got password from password file!");
                }
            }

            return Login(password);
        }

        private class OfflinePasswordItem
        {
            public OfflinePasswordItem(string pcbId, string password)
            {
                PcbId = pcbId;
                Password = password;
            }
            public string PcbId { get; private set; }
            public string Password { get; private set; }
        }

        public bool Login(string password)
        {
            return Login(password, true);
        }

        /// <summary>
        /// Request retries are switched off during login, so that a wrong password fails at once
        /// instead of being resent. The old value is restored on every way out, a throw included.
        /// </summary>
        private bool Login(string password, bool runImmediately)
        {
            var oldRetryValue = CommunicationConfig.RequestRetries;

            CommunicationConfig.RequestRetries = 0;
            try
            {
                PrivilegeCommandToMeter(LoginLvl, runImmediately);
                var record = LoginCommandToMeter(password, runImmediately);
                // When the writes were only queued, the privilege record is moved ahead so that it is
                // sent before the password write.
                if (!runImmediately)
                {
                    RequestProtocol.ReorderRecordList(Register.Configexchange.Privilege);
                }
                RequestProtocol.ProcessRecordList();
                // A login counts as successful only when the password write is acknowledged and both
                // error fields are zero.
                IsLoggedOn = record.Acknowledge == RequestAcknowledgeState.ACKNOWLEDGE &&
                             record.ResponseErrorBase == 0 && record.ResponseErrorReason == 0;
                _password = password;

                if (IsLoggedOn)
                {
                    _logger.Info($"Slot:{Slot} - Successful logged in to meter");
                    StartKeepSession();
                    if(_configuration != null && !_configuration.ProductionMode) {
                        IsDevelopmentUsage = true;
                    }
                    ReadMeterFirmwareAndAssignRegisters();
                }
                else
                {
                    _logger.Warn($"Slot:{Slot} - Login to meter failed");
                }
                return IsLoggedOn;
            }
            finally
            {
                CommunicationConfig.RequestRetries = oldRetryValue;
            }
        }

        public static string BuildFwVersionString(byte msb, byte lsb)
        {
            // The major version drops its leading zero nibble, while both minor nibbles are always
            // printed; for example msb=0x02 and lsb=0x05 give "2.05", and msb=0x12 and lsb=0x34
            // give "12.34".
            var majorVersion = (msb & 0xF0) > 0 ? $"{(msb & 0xF0) >> 4:X0}" : "";
            return majorVersion + $"{msb & 0x0F:X0}" + "." + $"{(lsb & 0xF0) >> 4:X1}" + $"{lsb & 0x0F:X1}";
        }

        private void ReadMeterFirmwareAndAssignRegisters()
        {
            // This runs only once per instance. A repeated login keeps the firmware list and the
            // register filtering from the first successful login.
            if (MeterAppListVersion.Any() == true)
            {
                _logger.Warn("Trying to override meter dictionary. Skip read out FW");
                return;
            }
            foreach (var app in _configApplications.OrderBy(o => o.AppId))
            {
                uint calc = 0;
                ushort applicationCrc = 0;
                var applicationState = false;
                var strVersionTest = "";
                if (WriteRegister(Register.System.CheckFwPresence, app.AppId))
                {
                    var version = ReadRegister(Register.System.CheckFwPresence, expectedLength: 4);
                    if (version != null && version.Length > 0)
                    { 
                        // Firmware version bytes are packed decimal, two digits per nibble, with
                        // the high byte as major and the low byte as minor; for example
                        // version[1]=0x02 and version[0]=0x15 give 2*100+15 = 215. A result of 0
                        // means the application is not present on the meter.
                        calc = (uint)(((version[1] & 0xF0) >> 4) * 10 + (version[1] & 0x0F)) * 100;
                        calc = calc + (uint)(((version[0] & 0xF0) >> 4) * 10 + (version[0] & 0x0F));
                        strVersionTest = BuildFwVersionString(version[1], version[0]);    
                        if (calc != 0)
                        {
                            applicationState = true;
                            if (WriteRegister(Register.System.CheckFwCrc, app.AppId))
                            {
                                applicationCrc = RegisterConverter.ConvertTo<ushort>(ReadRegister(Register.System.CheckFwCrc));
                            }
                        }
                    }                    
                }
                MeterAppListVersion.Add(new MeterApplications()
                {
                    AppId = app.AppId,
                    Version = calc,
                    StrVersion = strVersionTest,
                    AppName = app.AppName,
                    Crc = applicationCrc,
                    Status = applicationState ? MeterAppState.APP_OK : MeterAppState.APP_MISSING,
                    IsInstalled = applicationState
                });
            }

            MetrologyUpgradePermission = RegisterConverter.ConvertTo<byte>(ReadRegister(Register.System.MetrologyUpgradePermission));

            var strCoreRevision = RegisterConverter.ConvertTo<string>(ReadRegister(Register.System.CoreRevision, 16));
            var coreRev = strCoreRevision?.Split('\0');
            // The core revision is a zero-terminated string of up to 16 bytes; only the text
            // before the first NUL is kept, in lower case.
            CoreRevision = coreRev?[0].ToLower().Replace("galravel ", "") ?? "0.00";
            RegionRadio = "NA";
            try
            {
                var frequencyIndicator = ReadRegister(Register.Sensusradio.FrequencyIndicator);
                if (frequencyIndicator != null)
                {
                    var region = RegisterConverter.ConvertTo<ushort>(frequencyIndicator);
                    RegionRadio = $"EMEA_{region}";
                }
            }
            catch (Exception)
            {
                // ignored
            }

            _logger.Info($"PCB ID: {PcbId}");
            _logger.Info($"Date time (UTC): {DateTimeOffset.UtcNow}");
            if (CoreRevision != null) _logger.Info($"System Core Revision: {CoreRevision}");
            _logger.Info($"Region and radio frequency[Mhz]: {RegionRadio}");

            foreach (var appVersion in MeterAppListVersion.OrderBy(o => o.AppId))
            {
                var strVersion = appVersion.IsInstalled ? $"V: {appVersion.StrVersion} - CRC: 0x{appVersion.Crc:X4}" : "Not installed";
                _logger.Info($"AppId: 0x{appVersion.AppId:X2} - {strVersion} - AppName: {appVersion.AppName}");
                if((appVersion.AppName.ToUpper() == "SENSUSRADIO") && appVersion.IsInstalled) {
                    
                    var frequencyIndicator = ReadRegister(Register.Sensusradio.FrequencyIndicator);
                    if (frequencyIndicator != null)
                    {
                        // The indicator bytes are reversed before formatting so that the hex
                        // string reads most significant byte first.
                        List<byte> indicatorBytes = frequencyIndicator.ToList();
                        indicatorBytes.Reverse(); //ORDER
                        var tmpIndicator = BitConverter.ToString(indicatorBytes.ToArray());
                        RegionRadio = $"EMEA_" + tmpIndicator;
                    }
                }
            }
            _logger.Info($"Region and radio frequency[Mhz]: {RegionRadio}");

            // The register dictionary is rebuilt from scratch. A register is kept only when its
            // owning application was read back, and either it has no version bounds or the
            // application's packed version lies within the inclusive range First to Last.
            var allRegisters = _configRegister.MeterRegisterDic.ToList();
            _configRegister.MeterRegisterDic.Clear();
            foreach (var registerToCheck in allRegisters)
            {
                var currAppVer = MeterAppListVersion.FirstOrDefault(f =>
                    f.AppId == registerToCheck.Key.AppAddress);
                if (currAppVer == null) continue;
                // A register with only one bound set (First without Last, or Last without First)
                // matches neither branch and is dropped.
                if (registerToCheck.Key.RegisterDetail.Version.First == null &&
                    registerToCheck.Key.RegisterDetail.Version.Last == null)
                {
                    registerToCheck.Key.IsAvailable = true;
                    _configRegister.MeterRegisterDic.TryAdd(registerToCheck.Key, null);
                }
                else if (registerToCheck.Key.RegisterDetail.Version.Last != null &&
                        (registerToCheck.Key.RegisterDetail.Version.First != null &&
                        registerToCheck.Key.RegisterDetail.Version.First <= currAppVer.Version 
                        && registerToCheck.Key.RegisterDetail.Version.Last >= currAppVer.Version ))
                {
                    registerToCheck.Key.IsAvailable = true;
                    _configRegister.MeterRegisterDic.TryAdd(registerToCheck.Key, null);
                }
            }

            // Required registers that failed the version filter are added back anyway, using the
            // definition with the highest Last. Its Last is raised to int.MaxValue so that it
            // matches any later version.
            foreach (var checkMinRegister in Register.GetMinRequiredRegisters())
            {
                var doesRegisterExist = _configRegister.MeterRegisterDic.Any(a =>
                    a.Key.GetIdent().Equals(checkMinRegister));
                if (doesRegisterExist == false)
                {
                    try
                    {
                        var addMinRegs = allRegisters.Where(a =>
                            a.Key.GetIdent().Equals(checkMinRegister));
                        var maxVersionRegister = addMinRegs?.OrderByDescending(s => s.Key.RegisterDetail.Version.Last);
                        // First throws when no definition carries this ident; the catch below logs
                        // this as a configuration problem.
                        var maxReg = maxVersionRegister?.First();
                        if (maxReg != null)
                        {
                            maxReg.Value.Key.RegisterDetail.Version.Last = int.MaxValue;
                            _configRegister.MeterRegisterDic.TryAdd(maxReg.Value.Key, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "Not able to set minimum list of registers. check json file for " + checkMinRegister + " ");
                    }
                }
            }

            // In development mode, every register still missing is added once per ident. The
            // highest-version definition is chosen and marked unavailable, so it stays visible
            // without being treated as supported.
            if (IsDevelopmentUsage)
            {
                var missingRegisters = new List<RegisterDefinition>();
                foreach (var allRegisterItem in allRegisters)
                {
                    var doesRegisterExist = _configRegister.MeterRegisterDic.Any(a =>
                        a.Key.GetIdent().Equals(allRegisterItem.Key.GetIdent()));
                    if (doesRegisterExist == false)
                    {
                        missingRegisters.Add(allRegisterItem.Key);
                    }
                }
                if (missingRegisters.Any())
                {
                    var foundDoubleRegisters = missingRegisters.GroupBy(item => item.GetIdent())
                        .Select(grp => grp.Aggregate((max, cur) => (max == null || cur.RegisterDetail.Version.Last > max.RegisterDetail.Version.Last) ? cur : max)); // get the max version
                    foreach (var foundDoubleRegister in foundDoubleRegisters)
                    {
                        foundDoubleRegister.IsAvailable = false;
                        _configRegister.MeterRegisterDic.TryAdd(foundDoubleRegister, null);
                    }
                }
            }
        }

        public void EnableAutoLogon()
        {
            _autoLogon = true;
            StartKeepSession();
        }

        /// <summary>
        /// Nothing starts until auto logon is enabled, a PCB ID is known and a request protocol
        /// exists. Only one thread and one timer are ever created per session.
        /// </summary>
        private void StartKeepSession()
        {
            if (!_autoLogon || string.IsNullOrEmpty(PcbId))
            {
                return;
            }
            if (RequestProtocol == null)
            {
                return;
            }

            if (_keepSessionThread == null)
            {
                _keepSessionThread = new Thread(KeepSessionThreadLoop)
                {
                    Name = $"Slot:{Slot} Keep session thread"
                };
                ThreadWatcher.Instance.Start(_keepSessionThread);
                // The timer fires every 180 seconds, and the thread pokes the meter only when
                // nothing has been exchanged for 180 seconds, so an idle session is kept alive.
                _keepSessionTimer = new Timer(CommunicationConfig.KeepSessionTimeS * 1000);
                _keepSessionTimer.Elapsed += KeepSessionTimerElapsed_SyncKeepSessionThread;
                _keepSessionTimer.Start();
            }
        }

        /// <summary>
        /// This disables auto logon, so StartKeepSession does nothing afterwards until auto logon
        /// is enabled again; a login restores the setting it found. The thread is woken to end.
        /// </summary>
        private void StopKeepSession()
        {
            _autoLogon = false;

            if (_keepSessionTimer != null)
            {
                _keepSessionTimer.Stop();
                _keepSessionTimer.Dispose();
            }

            if (_keepSessionThread != null)
            {
                _keepSessionThread = null;

                _onSyncKeepSessionThread.Set();
            }
        }

        private void KeepSessionTimerElapsed_SyncKeepSessionThread(object sender, ElapsedEventArgs eventArgs)
        {
            if (_autoLogon)
            {
                _onSyncKeepSessionThread.Set();
            }
        }

        private void KeepSessionThreadLoop()
        {
            try
            {
                // The loop ends when the token is cancelled or the thread reference is cleared.
                // Dispose signals the event so that the blocking WaitOne returns.
                while (_keepSessionThread != null && _keepSessionThread.IsAlive && !_keepSessionToken.IsCancellationRequested)
                {
                    _onSyncKeepSessionThread.WaitOne();
                    if (_autoLogon)
                    {
                        _logger.Info($"Slot:{Slot} - Check last communication time");
                        if (RequestProtocol.LastCommTime != null &&
                            RequestProtocol.LastCommTime.Value.AddSeconds(CommunicationConfig.KeepSessionTimeS) < DateTimeOffset.UtcNow)
                        {
                            _logger.Info($"Slot:{Slot} - Force communication to keep session");
                            // Reading any harmless register is enough to count as communication.
                            ReadRegister(Register.Genesisflow.LedMode);
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        public bool Logout()
        {
            if (!IsLoggedOn)
            {
                return true;
            }

            StopKeepSession();
            _autoLogon = false;
            if (PrivilegeCommandToMeter(LogoutLvl, true))
            {
                _logger.Info($"Slot:{Slot} - Successful logged out from meter");
                IsLoggedOn = false;
                return true;
            }
            _logger.Warn($"Slot:{Slot} - Logout from meter failed");
            return false;
        }

        public bool CheckStateAfterMeasurement()
        {
            return HasAlarms(GenesisMeter.Alarm.REBOOT | GenesisMeter.Alarm.EMPTY_PIPE);
        }

        public bool HasAlarms(Alarm alarmToCheck)
        {
            var alarms = GetAlarms();
            // True when any of the requested alarms is active, so REBOOT | EMPTY_PIPE asks for
            // either of them.
            return (alarms & alarmToCheck) != 0;
        }

        public Alarm GetAlarms()
        {
            var regList = new List<string>()
            {
                Register.Customer.AlarmStatus0,
                Register.Customer.AlarmStatus1,
                Register.Customer.AlarmStatus2,
                Register.Customer.AlarmStatus3,
                Register.Customer.AlarmStatus4,
                Register.Customer.AlarmStatus5,
                Register.Customer.AlarmStatus6,
                Register.Customer.AlarmStatus7,
            };

            var byteList = new List<byte>();
            foreach (var reg in regList)
            {
                var data = ReadRegister(reg);
                if (data != null) foreach (var b in data) byteList.Add(b);
            }

            // Each non-empty alarm byte sets one bit, and that bit's position is the byte's index
            // across all eight registers concatenated. So the Alarm flag values depend on the byte
            // counts and the order of the registers listed above.
            var alarms = 0;
            var offset = 0;
            foreach (var b in byteList)
            {
                if (b > 0)
                {
                    // The result is an int, so with more than 31 bytes the shift wraps around, and
                    // bits from later bytes land on earlier positions.
                    alarms += 1 << offset;
                }
                offset++;
            }

            return (Alarm)alarms;
        }

        public void ResetAlarm(Alarm clear)
        {
            // The flag mask itself is written.
            WriteRegister(Register.Customer.TriggerAlarmCancel, (int)clear, true);            
        }

        /// <summary>
        /// The read is retried up to retryLeft more times, recursively, while the ID is missing or
        /// shorter than 8 characters. The last short ID is returned as is, and a missing ID returns
        /// empty.
        /// </summary>
        public string GetPcbId(int expectedLength = 12, int retryLeft = 2)
        {
            if (RequestPort == null)
            {
                return "Request port not assigned";
            }
            _logger.Info($"Slot:{Slot} - Get privilege level");
            ReadRegister(Register.Configexchange.Privilege);
            _logger.Info($"Slot:{Slot} - Get PCB identification old{PcbId}");
            var pcbIdRaw = ReadRegister(Register.Configexchange.PcbSerialNumber, expectedLength);
            if (pcbIdRaw != null)
            {
                // The PCB ID is ASCII, cut off at the first NUL padding byte.
                PcbId = Encoding.ASCII.GetString(pcbIdRaw).Split('\0')[0];
                // IDs shorter than 8 characters are treated as an incomplete read.
                if (PcbId.Length < 8 && retryLeft >= 1)
                {
                    return GetPcbId(expectedLength, retryLeft - 1);
                }

                return PcbId;
            }
            if (retryLeft >= 1)
            {
                return GetPcbId(expectedLength, retryLeft - 1);
            }
            return string.Empty;
        }

        /// <summary>
        /// WARNING!!! Do not change this content – this is used in Vio
        /// </summary>
        public ConcurrentDictionary<RegisterDefinition, byte[]> GetRegistersDic()
        {
            if (_configRegister?.MeterRegisterDic == null || _configRegister.MeterRegisterDic.Any() == false)
            {
                return new ConcurrentDictionary<RegisterDefinition, byte[]>();
            }
            return _configRegister.MeterRegisterDic;
        }

        public int GetSerialNumber()
        {
            return RelatePcb.GetSerialNumber(ServiceUrls.MarriageServiceUrl(), GetPcbId());
        }

        public void SetLcdText(bool release, byte[] textInHex)
        {
            if (release)
            {
                _logger.Info($"Slot:{Slot} - Set LCD into active mode");
                WriteRegister(Register.Genesisflow.TriggerIdle, new byte[4]);
            }
            else
            {
                // The display takes exactly 2 bytes, which are 4 hex digits, written low byte
                // first into a 4-byte register.
                if (!textInHex.Any() || textInHex.Length != 2)
                {
                    throw new ApplicationException("Text cannot be set, please use 2 byte array for 4 hexadecimal digits");
                }
                if (IsLoggedOn)
                {
                    _logger.Info($"Slot:{Slot} - Set LCD text to {textInHex[0]} {textInHex[1]}");
                    WriteRegister(Register.Genesisflow.TriggerIdle, new byte[4] { textInHex[1], textInHex[0], 0x00, 0x00 }, true, true);
                }
            }
        }

        private void RequestProtocol_MeterRegisterUpdated(object sender, RegisterUpdatedEventArgs regUpdatedEventArgs)
        {
            _configRegister.Set(regUpdatedEventArgs.Register, regUpdatedEventArgs.Value);
        }

        /// <summary>
        /// When checkRegister is set, the register is read back and compared with the written
        /// bytes, unless it is write-only at privilege level 8. A short or missing read-back counts
        /// as failure.
        /// </summary>
        public bool WriteRegister<T>(string reg, T value, bool waitForResult = true, bool checkRegister = false, ushort skipRetryErrorCode = CommunicationConfig.SkipRetryErrorCode)
        {
            var regDef = _configRegister.GetRegisterDefinitionByName(reg);
            var data = RegisterConverter.ConvertFrom(value);
            _logger.Info($"Slot:{Slot} - Write register({regDef.RegisterName}), " +
                        $"record({BitConverter.ToString(data.ToArray())})");

            PreRegisterWrite(regDef, data);

            // Payloads longer than one chunk need the long fixed-length write command; shorter
            // ones use a single acknowledged register write.
            var cmd = (data.Length > RegisterDefinition.ChunkSize) ? Commands.MultipleWriteData : Commands.WriteData;
            var record = RequestProtocol.CommandToMeter(cmd, regDef, data, skipRetryErrorCode: skipRetryErrorCode);
            // Without waiting or checking, the record is only queued; true here means only that it
            // was queued.
            if (waitForResult == false && checkRegister == false)
            {
                return true;
            }
  
            RequestProtocolProcess();

            //access = write 
            if (checkRegister == false || regDef.RegisterDetail.Privilege.Lvl8 == Access.W)
            {
                return record.Acknowledge == RequestAcknowledgeState.ACKNOWLEDGE;
            }
            else
            {
                //read out single register and compare to what we've written
                var registerData = ReadRegister(reg, data.Length, skipRetryErrorCode);
                if (registerData == null ||
                    registerData.Length < data.Length ||
                    data.Where((b, i) => registerData[i] != b).Any())
                {
                    //return false if wrong data can be read from register
                    return false;
                }
            }
            //really check record -> in case we didn't us read protocol
            return record.Acknowledge == RequestAcknowledgeState.ACKNOWLEDGE;
        }

        public byte[] ReadRegister(string reg, int? expectedLength = null, ushort skipRetryErrorCode = CommunicationConfig.SkipRetryErrorCode)
        {
            var regDef = _configRegister.GetRegisterDefinitionByName(reg);
            // The cached value is cleared first, so that a failed read returns null instead of a
            // stale value.
            _configRegister.Set(regDef, null);
            _logger.Info($"Slot:{Slot} - Read register({regDef.RegisterName})");

            // Lengths beyond one chunk need the long read command; otherwise the register's own
            // length applies.
            if (expectedLength != null && expectedLength > RegisterDefinition.ChunkSize)
            {
                RequestProtocol?.CommandToMeter(Commands.MultipleReadData, regDef,
                    expectedLength: expectedLength,
                    skipRetryErrorCode: skipRetryErrorCode);
            }
            else
            {
                RequestProtocol?.CommandToMeter(Commands.ReadData, regDef, skipRetryErrorCode: skipRetryErrorCode);
            }
            
            RequestProtocolProcess();
            var data = _configRegister.Get(reg);

            PostRegisterRead(regDef, data);

            return data;
        }

        /// <summary>
        /// An UNAUTHORIZED answer while logged on triggers a silent re-login with the stored
        /// password, which refreshes an expired session. Timeouts and rejects are followed by a 200
        /// ms pause before the next command.
        /// </summary>
        private void RequestProtocolProcess()
        {
            switch (RequestProtocol.ProcessRecordList())
            {
                case RequestAcknowledgeState.UNAUTHORIZED:
                    if (IsLoggedOn)
                    {
                        _logger.Debug($"Slot:{Slot} - Authorization is required");
                        if (!string.IsNullOrEmpty(_password))
                        {
                            IsLoggedOn = false;
                            // runImmediately=false queues the login writes; they are then ordered
                            // and processed inside Login itself, which avoids recursing back into
                            // this method.
                            if (Login(_password, false))
                            {
                                break;
                            }
                        }
                    }
                    break;
                case RequestAcknowledgeState.ACKNOWLEDGE:
                    break;
                case RequestAcknowledgeState.TIMEOUT:
                case RequestAcknowledgeState.REJECT:
                    Thread.Sleep(200);
                    break;
            }
        }

        public void Clear()
        {
            StreamingPort?.Clear();
            RequestPort?.Clear();
        }

        public void DisposeMeter()
        {
            Dispose();
        }

        /// <summary>
        /// Logout is attempted before the ports are disposed, because it still needs the request
        /// port. Its errors are swallowed so that shutdown continues.
        /// </summary>
        public void Dispose()
        {
            _logger.Trace($"Slot:{Slot} - Start to dispose");
            LogRawData(false);
            LogManager.Flush();

            _keepSessionToken?.Cancel();

            try
            {
                Logout();
            }
            catch (Exception)
            {
            }

            _onSyncKeepSessionThread?.Set();
            // The keep-session thread gets about 100 ms to stop before it is aborted.
            var cnt = 100;
            if (_keepSessionThread != null)
            {
                while ((_keepSessionThread.ThreadState != ThreadState.Stopped) && (cnt > 0))
                {
                    Thread.Sleep(1);
                    cnt--;
                }

                if (_keepSessionThread.ThreadState != ThreadState.Stopped)
                {
#if NETFRAMEWORK
                    _keepSessionThread.Abort();
#endif
                }
            }

            _keepSessionThread = null;

            RequestPort?.Dispose();
            StreamingPort?.Dispose();

            RequestProtocol?.Dispose();
            StreamingProtocol?.Dispose();
            _listOfIMeasurement.ForEach(m => m.Dispose());
            _logger.Trace($"Slot:{Slot} - Dispose is finished");
        }

        public void WriteLog(string text)
        {
            _logger.Info($"Slot:{Slot} - {text}");
        }

        public void LogRawData(bool on)
        {
            _enableRawDataLogging = on;

            if (StreamingPort != null && (StreamingPort is LedSerialPort))
            {
                ((LedSerialPort)StreamingPort).RecordStreamingRawData = _enableRawDataLogging;
            }
        }

        public void SetProcessState(DisplayCodes newState, bool webRequest = true)
        {
            if (webRequest)
            {
                var url = ServiceUrls.MeterProcessStateUrl();
                url += $"setState?PcbID={PcbId}&code={(int)newState}&version={Assembly.GetExecutingAssembly().GetName().Version}";
                try
                {
                    LocalWebRequest.PostRequest(url);
                }
                catch (Exception ee)
                {
                    _logger.Info($"Slot:{Slot} - Cannot store process state to service, URL({url}), Error({ee.Message})");
                }
            }
            // Only the two low bytes of the state code are shown, in little-endian order.
            SetLcdText(false, BitConverter.GetBytes((int)newState).Take(2).ToArray());
        }

        public DisplayCodes GetLastProcessState()
        {
            var url = ServiceUrls.MeterProcessStateUrl();
            url += "GetLastState" + "?PcbID=" + PcbId;
            try
            {
                int lastStateAsInt;
                if (int.TryParse(LocalWebRequest.GetRequest(url), out lastStateAsInt))
                {
                    return (DisplayCodes)lastStateAsInt;
                }
            }
            catch (Exception e)
            {
                _logger.Info($"Slot:{Slot} - Cannot store process state to service, URL({url}), Error({e.Message})");
            }

            return DisplayCodes.BOOTING;
        }

        private void PreRegisterWrite(RegisterDefinition reg, byte[] value)
        {

        }

        /// <summary>
        /// Each store register gets up to 3 attempts in total, shared across all store registers. A
        /// store is done when the read-back is all zeros after 100 ms.
        /// </summary>
        public bool StoreAllApps()
        {
            bool retVal = true;
            byte retryCount = 3;
            var result = _configRegister.MeterRegisterDic.Where(a =>
                a.Key.RegisterName.ToLower() == "storeconfiguration");
            
            foreach(var r in result)
            {
                bool downloadComplete = false;
                while ((retryCount > 0) && !downloadComplete)                 
                {
                    //Store
                    bool success = this.WriteRegister(r.Key.GetIdent(), 1);
                    //Download 
                    if(success == false)
                    {
                        --retryCount;
                        if(retryCount == 0) retVal = false;
                        continue;
                    }
                    System.Threading.Thread.Sleep(100);
                    byte[] downloadStatus = this.ReadRegister(r.Key.GetIdent());
                    if(downloadStatus == null || downloadStatus.ToList().Any(ra => ra != 0))
                    {   
                        --retryCount;
                        if(retryCount == 0) retVal = false;
                        continue;
                    }
                    downloadComplete = true;
                    System.Threading.Thread.Sleep(100);
                }                
            }
            return retVal;
        }

        public void PushProgress(string ProgressName, string Version)
        {
            List<CordonelAppVersion> galravelAppVersions = new List<CordonelAppVersion>();
            foreach(var app in MeterAppListVersion)
            {
                galravelAppVersions.Add(new CordonelAppVersion(
                    app.AppId, 
                    app.StrVersion, 
                    app.AppId != 15));                
            }
            CordonelAppVersion galravel = new CordonelAppVersion(-1, CoreRevision, false);
            galravelAppVersions.Add(galravel);

            var url = ServiceUrls.MeterProcessStateUrl() +  "SetGalravelProgress" + "?PcbId=" + PcbId 
                      + "&ProgressName=" + ProgressName 
                      + "&version=" + Version;

            var response = LocalWebRequest.PostRequest(url, null, galravelAppVersions);                 
        }

        public void StoreCurrentRegisterDic()
        {
            try
            {
                var baseUrl = ServiceUrls.RegisterWatchServiceUrl();
                if (!string.IsNullOrEmpty(_configuration?.RegisterWatchServiceUrl))
                {
                    baseUrl = _configuration.RegisterWatchServiceUrl;
                }

                var registerList = new List<RegisterToDb>();
                foreach (var reg in _configRegister.MeterRegisterDic)
                {
                    try
                    {
                        registerList.Add(new RegisterToDb(reg.Key.RegisterAddress, reg.Value));
                    }
                    catch (Exception)
                    {
                    }
                }

                var url = baseUrl + "FullRegisters" + "?PcbID=" + PcbId;
                var response = LocalWebRequest.PostRequest(url, 2000, registerList);                 
                if (!response)
                {
                    throw new Exception("Could not store CalibrationResults on server");
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Can't store at RegisterWatchService");
            }
        }

        /// <summary>
        /// Every read is mirrored to the watch service when it is enabled. A null value is sent as
        /// "NULL", and failures are only logged.
        /// </summary>
        private void PostRegisterRead(RegisterDefinition reg, byte[] value)
        {
            if (_configuration.UseRegisterWatchService)
            {
                try
                {
                    var strvalue = "NULL";
                    if (value != null)
                    {
                        strvalue = BitConverter.ToString(value);
                    }
                    var url = _configuration.RegisterWatchServiceUrl + "RegisterWrite" + "?PcbID=" + PcbId
                                                                 + "&Address=" + BitConverter.ToString(reg.RegisterAddress)
                                                                 + "&value=" + strvalue;

                    var response = LocalWebRequest.PostRequest(url, 1500, string.Empty);

                    if (!response)
                    {
                        _logger.Error(new Exception("HTTP status not OK"), "Can't store at RegisterWatchService");
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Can't store at RegisterWatchService");
                }
            }
        }

        public void LogCalibrationData(UInt16 calibrationFactor1, UInt16 calibrationFactor2, UInt16 calibrationFactor3)
        {
            if (_configuration.UseCalibrationLogger)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(_configuration.CalibrationLoggerServiceUrl + "PostCalibrationResult" + "?PcbID=" + PcbId +
                                                                    $"&flowCalibrationPath1={calibrationFactor1}&flowCalibrationPath2={calibrationFactor2}" +
                                                                    $"&flowCalibrationPath3={calibrationFactor3}");
                    var parsedContent = Encoding.ASCII.GetBytes("");
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = parsedContent.Length;
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(parsedContent, 0, parsedContent.Length);
                    }

                    //Get the response
                    using var response = (HttpWebResponse)request.GetResponse();
                    if ((response.StatusCode != HttpStatusCode.OK) && (response.StatusCode != HttpStatusCode.Accepted))
                    {
                        _logger.Error(new Exception($"HTTP status not OK({response.StatusCode})"), "can not store at RegisterWatchService");
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "can not store at RegisterWatchService");
                }
            }
        }

        public void SetProcessState(DisplayCodes newState)
        {
            SetProcessState(newState, true);
        }

        //INIT
        public void InitCalibration()
        {
            _logger.Info($"Slot:{Slot} - Init calibration and set calibration values of all channels to default");
            for (int channel = 0; channel < MeterConfig.CalibChannels; channel++)
            {
                _calibFactor[channel] = new CalibFactor(channel, _registersToStoreCalibFactor[channel]);
                WriteRegister(_registersToStoreCalibFactor[channel], _calibFactor[channel].GetMeterRawCalibFactorDefault(), true, true);
            }

            PreMeasurement();
        }

        public void StartCalibration()
        {
            StartMeasurement();
        }

        public void StopCalibration()
        {
            StopMeasurement();
        }

        public MeasurementStates GetCalibrationState()
        {
            return GetMeasurementState();
        }

        public void BuildAndCheckCalibFactorsAllChannels(double refVolumeCm, double? refTimeS, double reqDeviationPercent, double maxCalibFactorTolerancePercent = MeterConfig.DefaultMaxCalibFactorTolerancePercent)
        {
            //setup 3 calibFactors
            for (var i = 0; i < MeterConfig.CalibChannels; i++)
            {
                _calibFactor[i] = new CalibFactor(i, _registersToStoreCalibFactor[i]);
            }

            // Only measurements whose type matches CalibrationRecord are used. Channels are
            // numbered 1 to 3 and map to factor slots 0 to 2.
            foreach (var m in _listOfIMeasurement.Where(m => m.GetType() == typeof(CalibrationRecord)))
            {
                if (!(m is CalibrationMeasurement))
                {
                    continue;
                }

                var measurement = m as CalibrationMeasurement;
                var channel = measurement.GetChannel();
                // Channel 0 is the main flow measurement, which is never calibrated here.
                if (channel == 0 || channel > MeterConfig.CalibChannels)
                {
                    string message = $"Slot:{Slot}, Channel:{channel} - Calibration channel out of range";
                    _logger.Warn(message);
                    throw new ApplicationException(message);
                }

                _logger.Info($"Slot:{Slot}, Channel:{channel} - Calculate Calibrationfactor Relative(RefVolumeCm:{refVolumeCm}, refTimeS:{refTimeS},reqDeviationPercent:{reqDeviationPercent})");
                var calibFactor = measurement.CalculateCalibFactorRel(refVolumeCm, refTimeS, reqDeviationPercent);

                if (calibFactor == null)
                {
                    string message = $"Slot:{Slot}, Channel:{channel} - Calibration factor not calculated";
                    _logger.Warn(message);
                    throw new ApplicationException(message);
                }

                _calibFactor[channel - 1].BuildMeterCalibFactor(calibFactor.Value);
                _calibFactor[channel - 1].IsCalculated = true;
                _logger.Info($"Slot:{Slot}, Channel:{channel} - New calibration factor({_calibFactor[channel - 1].GetRelativeCalibFactor()}rel/{calibFactor})");
                _logger.Info($"Slot:{Slot}, Channel:{channel} - Calc /{_calibFactor[channel - 1].GetMeterRawCalibFactor()} * {calibFactor.Value}) -> UInt16");

                // The tolerance is checked after the factor has been built, so a failing channel
                // still leaves its factor marked as calculated.
                measurement.CalibFactorTolerancePercent = maxCalibFactorTolerancePercent;
                if (measurement.IsCalibFactorInTolerance(calibFactor.Value))
                {
                    continue;
                }
                var outOfRangeMessage = $"Slot:{Slot}, Channel:{channel} - " + $"Calibration factor is out of range({calibFactor.Value}rel)";
                _logger.Warn(outOfRangeMessage);
                throw new ApplicationException(outOfRangeMessage);
            }
        }

        /// <summary>
        /// Only channels with a calculated factor are written; the others keep their current
        /// register value.
        /// </summary>
        public void SetCalibFactorsAllChannels(bool justLog = false)
        {
            //Store CalibFactor
            for (int i = 0; i < MeterConfig.CalibChannels; i++)
            {
                if (!_calibFactor[i].IsCalculated)
                {
                    continue;
                }

                if (justLog == true)
                {
                    _logger.Warn($"Slot:{Slot} - Calculated calibration factors but not stored to registers");
                    continue;
                }
                
                var sendCalibFactor = _calibFactor[i].GetMeterRawCalibFactor();
                WriteRegister(_calibFactor[i].RegisterToStoreCalibFactor, sendCalibFactor, true, true);
                _logger.Info($"Slot:{Slot}, Channel:{i} - Stored calibration factor({_registersToStoreCalibFactor})");
            }

            // Accumulators are reset and the calibration is stored after the factor registers are
            // written, so that the stored calibration includes the new factors.
            WriteRegister(Register.Genesisflow.SampleRate, (byte)10, true, true);
            WriteRegister(Register.Genesisflow.ResetAccumulators, true);
            WriteRegister(Register.Genesisflow.StoreCalibration, (ushort)1);
            _logger.Info($"Slot:{Slot} - Set forward arrow of LCD, reset accumulators, set sample rate to 2Hz");
        }

        //INIT
        public void InitMeasurement()
        {
            _logger.Info($"Slot:{Slot} - Init measurement");
            PreMeasurement();
        }

        private void PreMeasurement()
        {
            this.ResetAlarm(GenesisMeter.Alarm.REBOOT | GenesisMeter.Alarm.EMPTY_PIPE);
            WriteRegister(Register.Genesisflow.SampleRate, (byte)16, true, true); //16 = 4Hz (CORGROUP-1586 - Sample Rate for PTR)
            WriteRegister(Register.Genesisflow.LedMode, (byte)6, true, true); //6 = flow test mode > CORGROUP-1586
            WriteRegister(Register.Genesisflow.SealDisplay, 0, true, true); //0 = Default Display Settings.

            var record = ReadRegister(Register.Genesisflow.TriggerIdle);
            if (record == null)
            {
                //Retry read once more, because first read might fail
                record = ReadRegister(Register.Genesisflow.TriggerIdle);
                if (record == null)
                {
                    _logger.Info($"Slot:{Slot} - Not able to read display state");
                    return;
                }
            }

            var displayHexState = ByteStyler.ToString(record);
            // The display is reset only when its code does not start with FF, or when it is FF-55.
            // Any other FF code is left alone and only logged.
            if (displayHexState.Substring(0, 2) != "FF" || displayHexState.Substring(0, 5) == "FF-55")
            {
                //DONT cancel download mode
                WriteRegister(Register.Genesisflow.TriggerIdle, 0, true, true); //reset display state

                record = ReadRegister(Register.Genesisflow.TriggerIdle);
                displayHexState = ByteStyler.ToString(record);
                if (displayHexState != "00-00-00-00")
                {
                    WriteRegister(Register.Genesisflow.TriggerActive, 1);
                }
            }
            else
            {
                WriteLog("meter not active because display code has an error on code:" + displayHexState);
            }
            
            // The bytes are reversed, so the meter receives FA-00-00-00, which is 250 in
            // little-endian order.
            WriteRegister(Register.Genesisflow.DisplayPow10, new byte[] { 0x00, 0x00, 0x00, 0xFA }.Reverse().ToArray());                 //250
            
            ProcessStatus = ProcessState.MEASURE_INIT_ONGOING;
        }

        public void StartMeasurement()
        {
            // Every start builds fresh measurements: one main flow record on channel 0, plus
            // calibration channels 1 to 3. The earlier ones are disposed, which stops their timers.
            _listOfIMeasurement.ForEach(m => m.Dispose());
            _listOfIMeasurement = new List<IMeasurement>()
            {
                new BaseMeasurement(Slot, typeof(FlowTestRecord), IntermediateUpdateTimeS)
            };
            for (int channel = 1; channel <= MeterConfig.CalibChannels; channel++)
            {
                _listOfIMeasurement.Add(new CalibrationMeasurement(Slot, typeof(CalibrationRecord), IntermediateUpdateTimeS, channel));
            }

            foreach (var m in _listOfIMeasurement)
            {
                m.OnActionStateHasChanged += Measurement_ActionStateHasChanged;
            }

            _logger.Info($"Slot:{Slot} - Start measurement");
            ProcessStatus = ProcessState.MEASURE_INIT_COMPLETE;
            _listOfIMeasurement.ForEach(m => m.MeasurementState = MeasurementStates.MEASUREMENT_INIT_ONGOING);
            // The sync mark is placed after the states are set, so that streaming data is matched
            // from this point onward.
            SyncStreamingBuffer(SyncMarkRecord.START);
        }

        public void StopMeasurement()
        {
            _logger.Info($"Slot:{Slot} - Stop measurement");
            ProcessStatus = ProcessState.MEASURE_COMPLETE;
            _listOfIMeasurement.ForEach(m => m.MeasurementState = MeasurementStates.MEASUREMENT_STOP_ONGOING);
            SyncStreamingBuffer(SyncMarkRecord.STOP);
        }

        public bool CheckChannelFlowDirection()
        {
            bool? first = null;
            // Only measurements whose type equals CalibrationRecord are compared; all channels
            // must agree on the sign of the flow.
            foreach (var currentMeasurement in _listOfIMeasurement.Where(m => m.GetType() == typeof(CalibrationRecord)))
            {
                var result = currentMeasurement.GetIntermediateMeasurementResult();
                var currFlowVol = result.DutVolumeCm > 0;

                if (first == null)
                {
                    first = currFlowVol;
                }

                if (first != currFlowVol)
                {
                    return false;
                }
            }
            return true;
        }

        public MeasurementResults GetMainMeasurementResult(double? refVolume = null, double? refTimeS = null, bool intermediateMeasurement = false)
        {
            // Channel 0 is the main flow measurement.
            if (intermediateMeasurement || GetMeasurementState(0) == MeasurementStates.MEASUREMENT_COMPLETE)
            {
                return GetAllMeasurementResults(refVolume, refTimeS, intermediateMeasurement, 0).First();
            }
            throw new ApplicationException("Measurement is not completed");
        }

        public List<MeasurementResults> GetAllMeasurementResults(double? refVolume, double? refTimeS, bool intermediateMeasurement = false, int? channel = null)
        {
            if (intermediateMeasurement || GetMeasurementState(channel) == MeasurementStates.MEASUREMENT_COMPLETE)
            {
                var measurementToUse = _listOfIMeasurement.FirstOrDefault(m => m.GetType() == typeof(FlowTestRecord));
                if (measurementToUse == null)
                {
                    throw new ApplicationException("Can not find an ongoing measurement");
                }

                var measurementResults = new List<MeasurementResults>();
                var mainResult = intermediateMeasurement ? measurementToUse.GetIntermediateMeasurementResult(refVolume, refTimeS) : measurementToUse.GetFinalMeasurementResult(refVolume, refTimeS);

                measurementResults.Add(mainResult);
                _logger.Info($"Slot:{Slot}, Channel:{measurementToUse.GetChannel()} - MeasuredTime({mainResult.DutTimeS}s), " + $"MeasuredVolume({mainResult.DutVolumeCm}Qm)");

                foreach (var m in _listOfIMeasurement.Where(m => m.GetType() != typeof(FlowTestRecord)))
                {
                    try
                    {
                        var result = intermediateMeasurement ? m.GetIntermediateMeasurementResult(refVolume, refTimeS) : m.GetFinalMeasurementResult(refVolume, refTimeS);

                        _logger.Info($"Slot:{Slot}, Channel:{m.GetChannel()} - ChannelTime({result.DutTimeS}s), " + $"ChannelVolume({result.DutVolumeCm}Qm)");
                        measurementResults.Add(result);
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn($"Slot:{Slot}, No Results for channel:{m.GetChannel()} Ex: {ex.Message}");
                        // With no channel filter, a failed channel aborts the whole result; with a
                        // filter, it is only logged.
                        if (channel == null)
                        {
                            throw new ApplicationException($"Can not read result from channel:{m.GetChannel()}  Ex: {ex.Message}");
                        }
                    }
                }
                return measurementResults;
            }

            throw new ApplicationException("Measurement is not completed");
        }

        private void AddData(IMeasurementRecord newRecord)
        {
            foreach (var m in _listOfIMeasurement)
            {
                if (m.GetType() != newRecord.GetType())
                {
                    continue;
                }

                if (m.GetChannel() == newRecord.GetChannel())
                {
                    m.AddData(newRecord);
                }
            }

            // Buffer data is synced only when all measurements are running together or have all
            // completed.
            if (_listOfIMeasurement.All(m => m.MeasurementState == MeasurementStates.MEASURE_ONGOING) || 
                _listOfIMeasurement.All(m => m.MeasurementState == MeasurementStates.MEASUREMENT_COMPLETE))
            {
                SyncStreamingBuffer(SyncMarkRecord.DATA);
            }
        }

        private void Measurement_ActionStateHasChanged(object sender, EventArgs e)
        {
            SyncStreamingBuffer(SyncMarkRecord.ACTION_CHANGE);
        }

        public MeasurementStates GetMeasurementState(int? onlyChannelNr = null)
        {
            _logger.Trace($"Slot:{Slot} - Get measurement state");
            if (_listOfIMeasurement.Any() == false)
            {
                return MeasurementStates.IDLE;
            }

            if (onlyChannelNr != null)
            {
                // A channel that no measurement has counts as IDLE.
                var onlyChannel = _listOfIMeasurement.FirstOrDefault(f => f.GetChannel() == onlyChannelNr);
                if (onlyChannel == null)
                {
                    return MeasurementStates.IDLE;
                }
                return onlyChannel.GetMeasurementState();
            }

            // Taking the minimum makes the overall state that of the least advanced measurement.
            return _listOfIMeasurement.Min(m => m.MeasurementState);
        }

        public bool RequestIntermediateMeasurementState(int? onlyChannelNr = null)
        {
            _logger.Trace($"Slot:{Slot} - Get measurement state");
            if (_listOfIMeasurement.Any() == false)
            {
                return false;
            }

            bool? isPositive = null;
            foreach (var measurement in _listOfIMeasurement)
            {
                if (onlyChannelNr != null && measurement.GetChannel() != onlyChannelNr)
                {
                    continue;
                }
                // The result is true only when every matching measurement is running; any idle one
                // makes it false.
                if (measurement.MeasurementState == MeasurementStates.MEASURE_ONGOING ||
                    measurement.MeasurementState == MeasurementStates.MEASURE_INIT_ONGOING)
                {
                    measurement.RequestIntermediateRecord();
                    if (isPositive == null)
                    {
                        isPositive = true;
                    }
                }
                else
                {
                    isPositive = false;
                }
            }
            return isPositive == true;
        }
    }
}
