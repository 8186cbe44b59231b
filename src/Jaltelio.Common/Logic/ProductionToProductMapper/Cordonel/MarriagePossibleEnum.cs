/*
 * Flags enum of outcomes for whether a board may be paired with a serial number; each member is a
 * distinct bit, so several can be combined with bitwise OR and tested with HasFlag.
 */
using System;

namespace Logic.ProductionToProductMapper.Cordonel
{
    [Flags]
    public enum MarriagePossibleEnum
    {
        /// <summary>
        /// None is bit 0x01, not zero, so a value of 0 matches no named member, and HasFlag(None)
        /// is true only when that bit is set.
        /// </summary>
        None = 0x01,

        /// <summary>
        /// Indicates that the marriage is possible
        /// </summary>
        Possible = 0x02,

        /// <summary>
        /// Indicates that the marriage is blocked because the pcb is already married with a dn
        /// </summary>
        NotPossibleDueToAlreadyMarried = 0x04,

        /// <summary>
        /// Indicates that the marriage is blocked because that dn has been blocked in WDMIS (read mac)
        /// </summary>
        NotPossibleDueSerialNumberBlocked = 0x08,

        NotPossibleDuePcbLocked = 0x10,

        PcbNotMatchingOrder = 0x20,

        Error = 0x40,

        /// <summary>
        /// Indicates that the marriage is not possible beacuse the meter has a failed Pressure Test
        /// </summary>
        NotPossibleDueNoPressureTestFound = 0x80,

        /// <summary>
        /// Indicates that the marriage is not possible beacuse the meter has a failed HE Test
        /// </summary>
        NotPossibleDueNoHeTestFound = 0x100,
    }
}
