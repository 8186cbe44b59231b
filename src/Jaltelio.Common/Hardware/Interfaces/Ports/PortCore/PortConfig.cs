/*
 * Stores a serial port name and a type label, creating the SerialPort the first time a non-null
 * name is set and renaming that same port on later sets.
 */
using System.Diagnostics;
using System.IO.Ports;

namespace Jaltelio.Common.Hardware.Interfaces.Ports.PortCore;

public struct PortConfig
{
    private string _portName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _type;
    private SerialPort _serialPort;

    public string PortName
    {
        get
        {
            // Returns "NA" until a name has been set, since only the setter creates the port.
            return GetSerialPort() == null
                ? "NA"
                : _portName;
        }
        set
        {
            // A null name is ignored and changes nothing.
            if (value == null) return;

            _portName = value;
            if (GetSerialPort() == null) SetSerialPort(new SerialPort(value));
            else GetSerialPort().PortName = value;
        }
    }

    public string Type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
        }
    }

    public SerialPort GetSerialPort()
    {
        return _serialPort;
    }

    private void SetSerialPort(SerialPort value)
    {
        _serialPort = value;
    }
}
