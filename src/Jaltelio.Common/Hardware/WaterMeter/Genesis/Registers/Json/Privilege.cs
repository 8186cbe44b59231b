/*
 * Holds one Access value for each of eight privilege levels of a register. A level absent from the
 * JSON stays at Access.NS, the enum's zero value.
 */
namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.Json
{
    public class Privilege
    {
        public Access Lvl1 { get; set; }
        public Access Lvl2 { get; set; }
        public Access Lvl3 { get; set; }
        public Access Lvl4 { get; set; }
        public Access Lvl5 { get; set; }
        public Access Lvl6 { get; set; }
        public Access Lvl7 { get; set; }
        public Access Lvl8 { get; set; }
    }
}
