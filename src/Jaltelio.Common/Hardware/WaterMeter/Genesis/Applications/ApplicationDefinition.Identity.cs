/*
 * Holds an application's name and byte id, and uses the name as its identifier.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications
{
    public partial class ApplicationDefinition
    {
        public string AppName;
        public byte AppId;

        public string GetIdent()
        {
            return AppName ?? "";
        }
    }
}
