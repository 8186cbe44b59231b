/*
 * Describes one application by its name, its ID and a version that may be absent.
 */
using System;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications
{
    public partial class ApplicationDefinition
    {
        public Nullable<int> AppVersion;

    }
}
