/*
 * Event data that the protocols raise: a decoded streaming record with its raw text, a request
 * reply, or a register the meter reported. GetEventData hands the decoded content to handlers that
 * only know the base type.
 */
using System;
using System.Collections.Generic;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.MeasurementRecords;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.DataPackages.EventArguments
{
    public abstract class BaseDataEventArgs : EventArgs
    {
        public abstract object GetEventData();
    }

    public class FlowDataEventArgs : BaseDataEventArgs
    {
        public FlowTestRecord NewData;
        public string RawData;

        public override object GetEventData()
        {
            return NewData;
        }
    }

    public class CalibDataEventArgs : BaseDataEventArgs
    {
        public CalibrationRecord CalibChl;
        public string RawData;

        public override object GetEventData()
        {
            return CalibChl;
        }
    }

    public class BendDetectDataEventArgs : BaseDataEventArgs
    {
        public BendDetectionRecord NewData;
        public string RawData;

        public override object GetEventData()
        {
            return NewData;
        }
    }

    public class RequestResponseDataEventArgs : BaseDataEventArgs
    {
        public List<byte> RequestResponseData;

        public override object GetEventData()
        {
            return RequestResponseData;
        }
    }

    public class RegisterUpdatedEventArgs : EventArgs
    {
        public readonly RegisterDefinition Register;
        public readonly byte[] Value;

        public RegisterUpdatedEventArgs(RegisterDefinition register, byte[] value)
        {
            Register = register;
            Value = value;
        }
    }
}
