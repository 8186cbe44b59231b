/*
 * Lists outcomes of a marriage check as flags; None is 1, so a zero value names no member.
 */
using System;

namespace Logic.ProductionToProductMapper.Cordonel
{
    [Flags]
    public enum MarriagePossibleEnum
    {
        None = 1,

        Possible = 2,

        NotPossibleDueAlredayMatch = 4,

        NotPossibleDueSerialNumberBlocked = 8,


        NotPossibleDuePcblocked = 16,

        PcbNotMatchingOrder = 32,

        Error = 64,
    }
}
