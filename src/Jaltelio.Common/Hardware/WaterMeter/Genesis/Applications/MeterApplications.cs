/*
 * Holds what a meter reports for one installed application: its identity, version and CRC, the
 * install, update and erase flags, and a MeterAppState that MeterAppStateInfo can turn into a
 * display message.
 */
using System;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications.Const;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications
{
    public class MeterApplications
    {
        public string       AppName;                   // name of application in meter

        public UInt16       AppId;                     // ID of application in meter

        public UInt32       Version;                   // build version of application in meter

        public string       StrVersion;                // build version (string format) of application in meter

        public UInt16       Crc;                       // CRC of application in meter

        public bool         IsInstalled;               // flags if application is installed in meter

        public bool         Update;                    // flags if application update required

        public bool         Erase;                     // flags if application erase request

        /// <summary>
        /// Defaults to MeterAppNotInstalled (value 0) until assigned; the three bool flags default
        /// to false.
        /// </summary>
        public MeterAppState Status;                    // state of the application in the meter

    }
}
