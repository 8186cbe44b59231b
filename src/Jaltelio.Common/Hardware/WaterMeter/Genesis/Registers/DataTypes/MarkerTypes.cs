/*
 * Register data types of configuration.json that have no value type of their own: the reader sets
 * them as a RegisterDefinition's DataType, and the converter and checker test for them. Enum8 is
 * one raw byte.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes
{
    public class Rpc
    {
    }

    public class StatusT
    {
    }

    public class UInt96
    {
    }

    public class ByteArray
    {
    }

    public enum Enum8 : byte
    {
    }
}
