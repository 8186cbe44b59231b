/*
 * A serializable set of recovery registers for one board, together with its region, release, radio
 * frequency and approval data.
 */
using System;
using System.Collections.Generic;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers
{
    [Serializable]
    public class RecoverySettings
    {
        public string PcbId;
        public int? RadioFrequencyMhz;
        public string Region;
        public string Release;
        public string ApproverName;
        public DateTimeOffset? ApprovalDate;
        public List<RecoveryRegisterItem> RecoveryRegisters;

        public string GenerateFileName()
        {
            // Null parts become empty text: PcbId "P1", Region null and Release "2" give
            // "P1__2.recovery".
            return PcbId + "_" + Region + "_" + Release + ".recovery";
        }
    }
}
