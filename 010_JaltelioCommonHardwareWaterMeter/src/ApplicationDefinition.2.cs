namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications
{
    public class ApplicationDefinition
    {
        public string AppName;
        public byte AppId;

        /// <summary>
        /// Never returns null, so callers can compare or concatenate without a null check.
        /// </summary>
        public string GetIdent()
        {
            return AppName ?? "";
        }
    }

    public class FileApplications
    {
        public string AppName;
        public string BinaryFilename;
        public string MeterFilename;
        public byte AppId;
        public uint Version;
        public string StrVersion;
        public ushort Crc;
        public bool IsValid;

        /// <summary>
        /// Starts empty rather than null, so appending needs no allocation check.
        /// </summary>
        public System.Collections.Generic.List<byte> BinData = new System.Collections.Generic.List<byte>();

        /// <summary>
        /// Defaults describe a single-part image: part 0 of 1, written at offset 0 in the meter
        /// file.
        /// </summary>
        public int Part = 0;
        public int Parts = 1;
        public int MeterFileOffset = 0;

        public FileApplications(string binaryFilename)
        {
            BinaryFilename = binaryFilename;
        }
    }

    public class MeterApplications
    {
        public string AppName;
        public byte AppId;
        public uint Version;
        public string StrVersion;
        public ushort Crc;
        /// <summary>
        /// Update and Erase are independent flags. Status carries the resulting state shown to the
        /// user.
        /// </summary>
        public bool IsInstalled;
        public bool Update;
        public bool Erase;
        public Const.MeterAppState Status;
    }
}
