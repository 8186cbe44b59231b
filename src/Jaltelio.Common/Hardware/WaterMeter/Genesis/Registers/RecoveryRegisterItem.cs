/*
 * Holds one register to restore: its ident, the bytes to write, and optionally the bytes expected
 * when it is read back, plus a critical flag and an access setting.
 */
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers
{
    public class RecoveryRegisterItem
    {

        public RecoveryRegisterItem()
        {
        }

        /// <summary>
        /// IsCritical and Access are not set here and keep their default values.
        /// </summary>
        public RecoveryRegisterItem(string registerIdent, byte[] writeValue, byte[] readBackValue = null)
        {
            this.RegisterIdent = registerIdent;
            this.WriteValue = writeValue;
            this.ReadBackValue = readBackValue;
        }

        public string RegisterIdent { get; set; }

        public byte[] WriteValue { get; set; }

        public byte[] ReadBackValue { get; set; }

        public bool IsCritical { get; set; }

        public RegisterRecoveryAccess Access { get; set; }
    }
}
