/*
 * Named dictionary type that maps string keys to AppSection entries.
 */
using System.Collections.Generic;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.Json
{
    public class AppsDictionary : Dictionary<string, AppSection>
    {
        
    }
}
