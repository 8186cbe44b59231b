/*
 * STAND-IN, not a real meter: a plain simulated Genesis water meter on two pseudo terminals, one for
 * requests (the UART framing of UartTransmitProtocol) and one for the LED stream. It keeps a register
 * store made from configuration.json, answers the request protocol (QueryCaps, ReadData, WriteData,
 * MultipleReadData, MultipleWriteData, reply code = request + 1, with reason and base), logs in with
 * its PCB's password, keeps meter files in memory behind the CONFIGEXCHANGE file registers, holds
 * alarms, and streams @f and @h lines with their CRC while its LED mode is set, at a quarter of its
 * SampleRate register in lines per second: the @f line, then the three channels' @h lines in turn.
 *   dotnet MeterStandIn.dll <configuration.json> <meters.json> <PCB id> <SerialConfig.json to write>
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Jaltelio.Common.Hardware.Interfaces.Protocols.TransmitProtocol;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Protocols.RequestProtocol.Consts;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Utils.Crc16Ccitt;
using Newtonsoft.Json.Linq;

namespace MeterStandIn
{
    public sealed class MeterStandIn : IDisposable
    {
        private const byte ErrorBaseConfigExchange = 0x04;
        private const byte ReasonAuthorizationRequired = 0x01;
        private const byte ReasonWrongPassword = 0x03;
        private const byte ReasonUnknownRegister = 0x02;
        private const byte ErrorBaseRegister = 0x02;

        private readonly PseudoTerminal _request = new PseudoTerminal();
        private readonly PseudoTerminal _streaming = new PseudoTerminal();
        private readonly UartTransmitProtocol _framing = new UartTransmitProtocol("stand-in");
        private readonly Dictionary<ushort, RegisterDefinition> _definitions = new Dictionary<ushort, RegisterDefinition>();
        private readonly Dictionary<string, byte[]> _values = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, List<byte[]>> _arguments = new Dictionary<string, List<byte[]>>();
        private readonly Dictionary<string, int> _readCursor = new Dictionary<string, int>();
        private readonly HashSet<string> _lastWasRead = new HashSet<string>();
        private readonly object _lock = new object();
        private readonly string _password;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private bool _loggedIn;
        private byte _selectedApp;

        /// <summary>The meter files, by their full name such as 0\password.</summary>
        public readonly Dictionary<string, List<byte>> Files = new Dictionary<string, List<byte>>();
        private readonly Dictionary<int, (string Name, int Position)> _openFiles = new Dictionary<int, (string, int)>();
        public int OpenFileCount => _openFiles.Count;
        private int _readChunkLeft;
        private byte[] _catalogueEntry;
        private int _cataloguePosition;

        public string RequestPort => _request.SlavePath;
        public string StreamingPort => _streaming.SlavePath;
        public string PcbId { get; }

        /// <summary>Bit k is alarm byte k of AlarmStatus0..7, as GenesisMeter.GetAlarms reads them.</summary>
        public uint Alarms { get; set; } = 0x11;

        public MeterStandIn(string configurationFile, string pcbId, string password)
        {
            PcbId = pcbId;
            _password = password;
            foreach (var definition in new GenesisConfigurationReader(configurationFile).ConfigRegistersDefinitions.OfType<RegisterDefinition>())
            {
                _definitions[Address(definition.AppAddress, definition.RegAddressInApp)] = definition;
                _values[definition.GetIdent()] = DefaultValue(definition);
            }
            SetText(Register.Configexchange.PcbSerialNumber, pcbId);
            SetText(Register.System.CoreRevision, "galravel 1.2.3");
            new Thread(ServeRequests) { IsBackground = true, Name = "meter requests" }.Start();
            new Thread(Stream) { IsBackground = true, Name = "meter LED stream" }.Start();
        }

        public static void Main(string[] args)
        {
            var password = (string)JObject.Parse(File.ReadAllText(args[1]))["Meters"].First(m => (string)m["PcbId"] == args[2])["Password"];
            using (var meter = new MeterStandIn(args[0], args[2], password))
            {
                File.WriteAllText(args[3], meter.SerialConfig(1));
                Console.WriteLine($"Meter {args[2]}: requests on {meter.RequestPort}, LED stream on {meter.StreamingPort}; {args[3]} names them as slot 1. Ctrl+C ends it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>A SerialConfig.json naming this meter's ports as the slot.</summary>
        public string SerialConfig(int slot) => new JArray(new JObject
        {
            ["Slot"] = slot,
            ["Request"] = new JObject { ["PortName"] = RequestPort, ["Type"] = "Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts.UartSerialPort" },
            ["Streaming"] = new JObject { ["PortName"] = StreamingPort, ["Type"] = "Jaltelio.Common.Hardware.Interfaces.Ports.SerialPorts.LedSerialPort" },
            ["Type"] = 0
        }).ToString();

        public byte[] Value(string ident)
        {
            lock (_lock)
                return _values[ident];
        }

        public void Dispose()
        {
            _stop.Cancel();
            _request.Dispose();
            _streaming.Dispose();
        }

        /// <summary>
        /// App in the high byte, register in the low: app 0x12 with register 0x34 gives 0x1234.
        /// </summary>
        private static ushort Address(ushort app, byte register) => (ushort)(app << 8 | register);

        private static byte[] DefaultValue(RegisterDefinition definition) => BitConverter.GetBytes(definition.Default ?? 0).Take(4).ToArray();

        private void SetText(string ident, string text) => _values[ident] = Encoding.ASCII.GetBytes(text + "\0");

        #region request port

        private void ServeRequests()
        {
            var buffer = new List<byte>();
            var chunk = new byte[256];
            while (!_stop.IsCancellationRequested)
            {
                int count;
                try
                {
                    count = _request.Master.Read(chunk, 0, chunk.Length);
                }
                catch (IOException)
                {
                    // no one has the port open at the moment
                    Thread.Sleep(20);
                    continue;
                }
                buffer.AddRange(chunk.Take(count));
                while (true)
                {
                    var start = buffer.IndexOf(UartTransmitProtocol.SyncByte);
                    if (start < 0) { buffer.Clear(); break; }
                    buffer.RemoveRange(0, start);
                    if (buffer.Count < 2 || buffer.Count < buffer[1] + 4) break;
                    var frame = buffer.GetRange(0, buffer[1] + 4);
                    buffer.RemoveRange(0, frame.Count);
                    var request = _framing.DecodeDataForLogicLayer("stand-in", frame, false);
                    if (request.Count == 0) continue;
                    List<byte> reply;
                    lock (_lock)
                        reply = Answer(request.ToArray());
                    _request.Write(_framing.EncodeDataForPhysicalLayer("stand-in", reply[0], reply.Skip(1).ToArray(), false).ToArray());
                }
            }
        }

        /// <summary>The reply to a request: [command + 1, reason, base, ...].</summary>
        private List<byte> Answer(byte[] request)
        {
            var command = request[0];
            var reply = new List<byte> { (byte)(command + 1), 0, 0 };
            // QueryCaps gets the fixed bytes 1,0,0,0, before any register lookup or login check.
            if (command == 0x01)
            {
                reply.AddRange(new byte[] { 1, 0, 0, 0 });
                return reply;
            }
            if (request.Length < 3 || !_definitions.TryGetValue(Address(request[2], request[1]), out var register))
                return Error(reply, ErrorBaseRegister, ReasonUnknownRegister);
            var ident = register.GetIdent();
            if (!_loggedIn && ident != Register.Configexchange.Privilege && ident != Register.Configexchange.Password && ident != Register.Configexchange.PcbSerialNumber)
                return Error(reply, ErrorBaseConfigExchange, ReasonAuthorizationRequired);
            switch (command)
            {
                case 0x09:
                    reply.AddRange(Pad(Read(register, 4, false), 4));
                    return reply;
                case 0x0D:
                    // The unit count is little-endian at bytes 3 and 4: 3,0 asks for 12 bytes, yet
                    // the data after the 0,0 error position is whatever Read gives, not cut to
                    // that length.
                    var units = request[3] | request[4] << 8;
                    reply.AddRange(new byte[] { 0, 0 });
                    reply.AddRange(Read(register, units * 4, true));
                    return reply;
                case 0x0B:
                    return Write(register, request.Skip(3).Take(4).ToArray(), reply) ? Padded(reply) : Error(reply, ErrorBaseConfigExchange, ReasonWrongPassword);
                case 0x0F:
                    var length = (request[3] | request[4] << 8) * 4;
                    reply.AddRange(new byte[] { 0, 0 });
                    return Write(register, request.Skip(5).Take(length).ToArray(), reply) ? reply : Error(reply, ErrorBaseConfigExchange, ReasonWrongPassword);
            }
            return Error(reply, ErrorBaseRegister, ReasonUnknownRegister);
        }

        private static List<byte> Error(List<byte> reply, byte errorBase, byte reason)
        {
            reply[1] = reason;
            reply[2] = errorBase;
            return Padded(reply);
        }

        /// <summary>
        /// A reply, refused or not, as long as its command's normal reply: ReadData's carries 4 data
        /// bytes, the Multiple ones a 2-byte error position, and one shorter than 4 bytes would
        /// count as a wake-up frame.
        /// </summary>
        private static List<byte> Padded(List<byte> reply)
        {
            var length = reply[0] == Commands.ReadDataReply ? 7 : reply[0] == Commands.MultipleReadDataReply || reply[0] == Commands.MultipleWriteDataReply ? 5 : 4;
            while (reply.Count < length) reply.Add(0);
            return reply;
        }

        private static byte[] Pad(byte[] data, int length) => data.Concat(new byte[Math.Max(0, length - data.Length)]).Take(length).ToArray();

        private static int Int(byte[] data) => BitConverter.ToInt32(Pad(data, 4), 0);

        private static string Text(byte[] data) => Encoding.ASCII.GetString(data).Split('\0')[0];

        private List<byte[]> Arguments(string ident, bool forWrite)
        {
            // The first write after a read of the same register starts a new list, so writes
            // followed by reads make one call and the next write begins another.
            if (!_arguments.TryGetValue(ident, out var list) || forWrite && _lastWasRead.Remove(ident))
                _arguments[ident] = list = new List<byte[]>();
            if (!forWrite)
                _lastWasRead.Add(ident);
            return list;
        }

        private bool Write(RegisterDefinition register, byte[] data, List<byte> reply)
        {
            var ident = register.GetIdent();
            if (ident == Register.Configexchange.Password)
                return _loggedIn = Text(data) == _password;
            if (ident == Register.Configexchange.Privilege)
            {
                if (Int(data) == 0) _loggedIn = false;
                _values[ident] = data;
                return true;
            }
            if (ident == Register.System.CheckFwPresence || ident == Register.System.CheckFwCrc)
            {
                // Only the first byte is kept; CheckFwCrc then reads 0x1200 plus it, so app 3
                // reads back 0x03,0x12.
                _selectedApp = data[0];
                return true;
            }
            if (ident == Register.Customer.TriggerAlarmCancel)
            {
                Alarms &= ~(uint)Int(data);
                return true;
            }
            if (ident == Register.Configexchange.FileRemove)
                return Files.Remove(Text(data));
            if (ident == Register.Configexchange.FileWrite)
                return WriteFile(data);
            if (ident == Register.Configexchange.Catalogue)
            {
                // a drive and pattern, then a position: the listing starts anew
                _catalogueEntry = null;
                _readCursor.Remove(ident);
            }
            if (ident == Register.Sensusradio.SystemState && data[0] == 0xFF)
            {
                // a radio reset: the radio comes back in state 0x02 with its alarm masks at their defaults
                foreach (var mask in _definitions.Values.Where(d => d.AppName == "SENSUSRADIO" && d.RegisterName.EndsWith("AlarmMask")))
                    _values[mask.GetIdent()] = DefaultValue(mask);
                data = new byte[] { 0x02 };
            }
            if (ident.StartsWith("CONFIGEXCHANGE_F") || ident == Register.Configexchange.Catalogue)
            {
                Arguments(ident, true).Add(data);
                return true;
            }
            // a remote procedure (such as StoreConfiguration) runs at once and reads back 0: done
            if (register.DataType == typeof(Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes.Rpc))
                data = new byte[4];
            _values[ident] = register.DataType == typeof(string) ? data : Pad(data, Math.Max(4, data.Length));
            _readCursor.Remove(ident);
            return true;
        }

        private byte[] Read(RegisterDefinition register, int length, bool multiple)
        {
            var ident = register.GetIdent();
            if (ident == Register.System.CheckFwPresence)
                return new byte[] { 0x15, 0x02 };
            if (ident == Register.System.CheckFwCrc)
                return BitConverter.GetBytes((ushort)(0x1200 + _selectedApp));
            if (ident.StartsWith(Register.Customer.AlarmStatus0.Substring(0, Register.Customer.AlarmStatus0.Length - 1)))
            {
                var index = ident.Last() - '0';
                // Bit k of Alarms is byte k mod 4 of AlarmStatus k/4, as 0 or 1: the starting 0x11
                // makes AlarmStatus0 and AlarmStatus1 both read 1,0,0,0.
                return Enumerable.Range(index * 4, 4).Select(bit => (byte)(Alarms >> bit & 1)).ToArray();
            }
            if (ident == Register.Configexchange.FileOpen) return BitConverter.GetBytes(OpenFile());
            if (ident == Register.Configexchange.FileClose) return BitConverter.GetBytes(CloseFile());
            if (ident == Register.Configexchange.FileWrite)
            {
                // marks the read, so that the next write starts a new transfer
                Arguments(ident, false);
                return BitConverter.GetBytes(_fileWritten);
            }
            if (ident == Register.Configexchange.FileRead) return multiple ? ReadFileData(length) : BitConverter.GetBytes(ReadFileChunk());
            if (ident == Register.Configexchange.GetFilePointerOffset) return BitConverter.GetBytes(_openFiles.TryGetValue(Int(Arguments(ident, false)[0]), out var told) ? told.Position : -1);
            if (ident == Register.Configexchange.SetFilePointerOffset) return BitConverter.GetBytes(SeekFile());
            if (ident == Register.Configexchange.Catalogue) return ReadCatalogue();

            var value = _values[ident];
            if (register.DataType != typeof(string) || multiple)
                return value;
            // strings are read 4 bytes a time, up to the chunk that holds their end
            _readCursor.TryGetValue(ident, out var cursor);
            var chunk = Pad(value.Skip(cursor).ToArray(), 4);
            // The chunk holding the terminating zero resets the cursor, so a stored A,B,0 reads as
            // A,B,0,0 in one read and the next read starts again at the front.
            _readCursor[ident] = chunk.Contains((byte)0) ? 0 : cursor + 4;
            return chunk;
        }

        #endregion

        #region meter files

        private int _fileWritten;

        /// <summary>FOpen: name, then mode ("wb+" makes the file anew, "rb" and "rb+" need it); 0 if it cannot be opened.</summary>
        private int OpenFile()
        {
            var arguments = Arguments(Register.Configexchange.FileOpen, false);
            if (arguments.Count < 2) return 0;
            var name = Text(arguments[0]);
            if (Text(arguments[1]).StartsWith("w"))
                Files[name] = new List<byte>();
            else if (!Files.ContainsKey(name))
                return 0;
            var handle = _openFiles.Keys.DefaultIfEmpty(0).Max() + 1;
            _openFiles[handle] = (name, 0);
            return handle;
        }

        private int CloseFile()
        {
            var arguments = Arguments(Register.Configexchange.FileClose, false);
            return arguments.Count > 0 && _openFiles.Remove(Int(arguments.Last())) ? 0 : 1;
        }

        /// <summary>FWrite: unit size, byte count and handle, then the data until the count is reached.</summary>
        private bool WriteFile(byte[] data)
        {
            var arguments = Arguments(Register.Configexchange.FileWrite, true);
            if (arguments.Count < 3)
            {
                arguments.Add(data);
                _fileWritten = 0;
                return true;
            }
            if (!_openFiles.TryGetValue(Int(arguments[2]), out var file)) return false;
            // The byte count caps the data over all writes of one transfer: a count of 10 sent as
            // 4, 4 and 4 keeps 4, 4, then 2.
            var take = Math.Min(data.Length, Int(arguments[1]) - _fileWritten);
            var content = Files[file.Name];
            for (var i = 0; i < take; i++)
            {
                if (file.Position < content.Count) content[file.Position] = data[i];
                else content.Add(data[i]);
                file.Position++;
            }
            _openFiles[Int(arguments[2])] = file;
            _fileWritten += take;
            return true;
        }

        /// <summary>FRead: the size of the next chunk the meter has ready.</summary>
        private int ReadFileChunk()
        {
            var arguments = Arguments(Register.Configexchange.FileRead, false);
            if (arguments.Count < 3 || !_openFiles.TryGetValue(Int(arguments[2]), out var file)) return 0;
            var left = Math.Min(Int(arguments[1]), Files[file.Name].Count - file.Position);
            // Chunks are at most 224 bytes and the wanted count shrinks by each: 500 bytes of a
            // longer file come as 224, 224, then 52.
            arguments[1] = BitConverter.GetBytes(Int(arguments[1]) - Math.Max(0, Math.Min(left, 224)));
            return _readChunkLeft = Math.Max(0, Math.Min(left, 224));
        }

        private byte[] ReadFileData(int length)
        {
            var arguments = Arguments(Register.Configexchange.FileRead, false);
            var handle = Int(arguments[2]);
            var file = _openFiles[handle];
            var data = Files[file.Name].Skip(file.Position).Take(Math.Min(length, _readChunkLeft)).ToArray();
            _readChunkLeft -= data.Length;
            _openFiles[handle] = (file.Name, file.Position + data.Length);
            return data;
        }

        /// <summary>FSeek: handle, offset, whence (0: from the start); 0 when done.</summary>
        private int SeekFile()
        {
            var arguments = Arguments(Register.Configexchange.SetFilePointerOffset, false);
            if (arguments.Count < 3 || !_openFiles.TryGetValue(Int(arguments[0]), out var file)) return 1;
            var content = Files[file.Name];
            // Seeking past the end pads with zeros to offset+1 bytes; the whence argument is not
            // read.
            var offset = Int(arguments[1]);
            while (content.Count <= offset) content.Add(0);
            _openFiles[Int(arguments[0])] = (file.Name, offset);
            return 0;
        }

        /// <summary>
        /// Catalogue: drive and pattern, then the position; reads give the name of the entry at that
        /// position 4 bytes a time, then the next position (the same one when there is no entry).
        /// </summary>
        private byte[] ReadCatalogue()
        {
            var arguments = Arguments(Register.Configexchange.Catalogue, false);
            if (_catalogueEntry == null)
            {
                var pattern = Text(arguments[0]);
                var drive = pattern.Substring(0, pattern.IndexOf('\\') + 1);
                _cataloguePosition = arguments.Count > 1 ? Int(arguments[1]) : 0;
                var name = Files.Keys.Where(f => f.StartsWith(drive)).OrderBy(f => f).Skip(_cataloguePosition).FirstOrDefault();
                _catalogueEntry = name == null ? new byte[0] : Encoding.ASCII.GetBytes(name.Substring(drive.Length) + "\0");
                if (name != null) _cataloguePosition++;
            }
            _readCursor.TryGetValue(Register.Configexchange.Catalogue, out var cursor);
            // A 5-byte entry (four characters and the zero) takes two reads before the next
            // position; with no entry, one read of zeros comes first, then the unchanged position.
            if (cursor > _catalogueEntry.Length - 1 && cursor >= 4 || _catalogueEntry.Length == 0 && cursor > 0)
            {
                var next = _cataloguePosition;
                _catalogueEntry = null;
                _readCursor.Remove(Register.Configexchange.Catalogue);
                return BitConverter.GetBytes(next);
            }
            _readCursor[Register.Configexchange.Catalogue] = cursor + 4;
            return Pad(_catalogueEntry.Skip(cursor).ToArray(), 4);
        }

        #endregion

        #region LED stream

        private void Stream()
        {
            double volumeMl = 0, timeS = 0;
            var sample = 0;
            var sinceLast = System.Diagnostics.Stopwatch.StartNew();
            while (!_stop.IsCancellationRequested)
            {
                double rate;
                bool on;
                Thread.Sleep(10);
                lock (_lock)
                {
                    on = Int(_values[Register.Genesisflow.LedMode]) != 0;
                    // Only SampleRate's first byte counts, at least 1: 8 gives 2 lines a second,
                    // so the @f line repeats every 2 seconds.
                    rate = Math.Max(1, (int)_values[Register.Genesisflow.SampleRate][0]) / 4.0;
                }
                if (!on || sinceLast.Elapsed.TotalSeconds < 1 / rate) continue;
                sinceLast.Restart();
                timeS += 1 / rate;
                // The flow is fixed at 50 ml a second whatever the rate, and the time stamp is
                // seconds in 16.16 fixed point: 1.5 s gives 0x00018000.
                volumeMl += 50 / rate;
                var cpu = (uint)(timeS * 65536) ;
                // one line a sample: the flow line, then each channel's calibration line in turn
                var channel = sample++ % 4;
                // Besides the volume in 1/1024 ml, the line interval as 65536/rate (0x8000 at 2
                // lines a second) and the time stamp, every @h field is fixed text.
                var line = channel == 0
                    ? $"@f {(int)volumeMl:X8} {cpu:X8} "
                    : $"@h {channel:X} 0 00100000 00000400 00001000 {(uint)(volumeMl * 1024):X8} 400 {(uint)(65536 / rate):X} 01000000 01000000 A00 7 {cpu:X8} ";
                try
                {
                    _streaming.Write(Encoding.ASCII.GetBytes($"{line}{Crc16Ccitt.CalculateMsb1021(Encoding.ASCII.GetBytes(line)):X4}\n"));
                }
                catch (IOException)
                {
                }
            }
        }

        #endregion
    }
}
