/*
 * Holds one serial port's settings. Setting PortName creates the SerialPort the first time and
 * only renames it after that, and PortName reads as NA until a port exists.
 */
using System.Diagnostics;
using System.IO.Ports;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig
{
    public struct PortConfig
    {
        private string _portName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string type;
        private SerialPort _serialPort;

        public string PortName
        {
            get => GetSerialPort() == null ? @"NA" : _portName;
            set
            {
                // A null name is ignored, so the stored name and any existing port stay unchanged.
                if (value == null) return;
                _portName = value;
                if (GetSerialPort() == null)
                    SetSerialPort(new SerialPort(value));
                else
                    GetSerialPort().PortName = value;
            }
        }

        public string Type { get => type; set => type = value; }

        public SerialPort GetSerialPort()
        {
            return _serialPort;
        }
        private void SetSerialPort(SerialPort value)
        {
            _serialPort = value;
        }
    }
}
