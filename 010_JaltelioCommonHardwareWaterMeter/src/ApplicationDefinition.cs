/*
 * Describes one application by its name, its ID and a version that may be absent.
 */
using System;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications
{
    public class ApplicationDefinition
    {
        public string   AppName;                   // name of application
        public UInt16   AppId;                     // ID of application
        public Nullable<int> AppVersion;

        public string GetIdent()
        {
            // Returns an empty string instead of null when AppName is unset.
            return AppName ?? "";
        }
    }
}
