/*
 * Plain holder for a meter's password data: an optional order number and radio address, a skeleton
 * string, and lists of hash and password byte arrays.
 */
using System;
using System.Collections.Generic;



namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisPwd
{
    public class MeterPwdDb
    {
        public const int PwdFileLength   = 160;
        public const int SkeletonKeyIdx  = 2;
        public const int PwdLevel8Idx    = 7;

        /// <summary>
        /// Nullable, so an unset value stays distinct from zero.
        /// </summary>
        public Int64? OrderNumber        = null;
        public Int64? RadioAddress       = null;

        public string Skeleton = "";
        public List<byte[]> ListOfHashes    = new List<byte[]>();
        public List<byte[]> ListOfPasswords = new List<byte[]>();
    }
}
