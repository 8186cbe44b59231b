/*
 * Declares two empty internal classes that have no members.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes
{
    internal class st_radio_valvanix
    {
    }

    internal class st_radio_tfx
    {
    }
}
