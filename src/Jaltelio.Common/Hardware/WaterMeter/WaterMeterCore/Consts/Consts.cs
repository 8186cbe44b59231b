/*
 * States of a meter in the program: its error state, the process step it is in, and the display
 * codes a test station shows on the meter's LCD (16-bit values; the station writes its own codes,
 * such as 0x5555, by value).
 */
namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.Consts
{
    public enum ErrorState
    {
        NoError = 0,
        Error
    }

    public enum ProcessState
    {
        UNDEFINED = 0,
        INIT_ONGOING,
        INIT_COMPLETE,
        MEASURE_INIT_ONGOING,
        MEASURE_INIT_COMPLETE,
        MEASURE_COMPLETE,
        CALIB_INIT_ONGOING,
        CALIB_INIT_COMPLETE,
        CALIB_ONGOING,
        CALIB_COMPLETE
    }

    public enum DisplayCodes
    {
        BOOTING = 0x0000
    }
}

namespace Jaltelio.Common.Hardware.WaterMeter.WaterMeterCore.EventArguments
{
}
