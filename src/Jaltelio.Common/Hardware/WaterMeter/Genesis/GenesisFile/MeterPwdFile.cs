/*
 * Prepares a password file as concatenated hashes of password levels and writes it to the meter's
 * password path through its own MeterFile instance. BuildPwdFile or SetHashedPwdFile fills the
 * stored bytes. UnlockEraseWriteMeterPwdFile must run on the same instance before
 * EraseMeterPwdFile or WriteMeterPwdFile, because the unlocked name is held inside that MeterFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisPwd;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile
{
    public class MeterPwdFile
    {
        #region variables
        public const string StrPasswordFileName = "0\\password";

        private readonly GenesisMeter _genesisMeter;
        private readonly MeterFile _meterFile;
        private byte[] _hashedPasswordFile;
        #endregion variables

        #region constructor
        public MeterPwdFile(GenesisMeter genesisMeter)
        {
            _genesisMeter = genesisMeter;
            _meterFile = new MeterFile(_genesisMeter);
        }
        #endregion constructor

        #region public_methods
        public bool SetHashedPwdFile(byte[] hashedPwdFile)
        {
            // Rejects any array whose length differs from the database's file length;
            // hashedPwdFile must not be null.
            if (MeterPwdDb.PwdFileLength != hashedPwdFile.Length) return false;

            _hashedPasswordFile = hashedPwdFile;

            return true;
        }

        public bool BuildPwdFile(List<byte[]> pwdLevels, ulong processorUid, string dbSkeletonKey)
        {
            // The skeleton-key level must equal the UTF-8 bytes of dbSkeletonKey; otherwise an
            // exception is thrown and nothing is stored.
            if (!Encoding.UTF8.GetBytes(dbSkeletonKey).SequenceEqual(pwdLevels[MeterPwdDb.SkeletonKeyIdx]))
            {
                throw new ApplicationException("Level 3 Password is unequal to the old Data Base Content!");
            }

            var hashedPwd = new List<byte>();
            // Each level is hashed with SHA-1 into 20 bytes and appended in list order; the total
            // length is checked only when writing.
            foreach (var pwdLevel in pwdLevels)
            {
                using (var managed = new SHA1Managed())
                {
                    var tempHashed = managed.ComputeHash(pwdLevel);
                    hashedPwd.AddRange(tempHashed.ToList());
                }
            }
            _hashedPasswordFile = hashedPwd.ToArray();
            return true;
        }

        public static string BuildSkeletonKey(ulong processorUid)
        {
            // Example uid 0x0001000200030004: 0x0001 xor 0x00010002 cut to 16 bits gives 0003, and
            // the low 32 bits of uid xor uid>>16 give 00010007, so the key is 000300010007.
            return $"{(ushort)((processorUid >> 48) ^ (processorUid >> 32)):X4}" + $"{(uint)((processorUid >> 16) ^ processorUid):X8}";
        }

        public static string BuildLevel3Pwd(ulong processorUid)
        {
            // The same uid gives 0005 from the low 16 bits of uid xor uid>>48 and 00020006 from
            // the low 32 bits of uid xor uid>>32, so the result is 000500020006.
            return $"{(ushort)((processorUid >> 48) ^ processorUid):X4}" + $"{(uint)((processorUid >> 32) ^ processorUid):X8}";
        }

        public bool WriteMeterPwdFile(byte[] hashedPwdFile = null)
        {
            if (hashedPwdFile != null)
            {
                var valid = SetHashedPwdFile(hashedPwdFile);
                if (!valid) return false;
            }

            // Writes at offset 0 only when the stored bytes have the expected length and the meter
            // is logged on.
            return (_hashedPasswordFile != null &&
                    _meterFile != null &&
                    _genesisMeter != null &&
                    _genesisMeter.IsLoggedOn &&
                    _hashedPasswordFile.Length == MeterPwdDb.PwdFileLength)
                   && _meterFile.WriteMeterFile(StrPasswordFileName, _hashedPasswordFile);

        }

        public bool EraseMeterPwdFile()
        {
            return (_meterFile != null && _genesisMeter != null && _genesisMeter.IsLoggedOn) && _meterFile.EraseMeterFile(StrPasswordFileName);
        }

        public bool UnlockEraseWriteMeterPwdFile()
        {
            return (_meterFile != null && _genesisMeter != null && _genesisMeter.IsLoggedOn) && _meterFile.UnlockEraseWriteMeterFile(StrPasswordFileName);
        }
        #endregion public_methods
    }
}
