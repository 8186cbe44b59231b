namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile
{
    /// <summary>
    /// Meter file restore.
    /// </summary>
    public class MeterFileRestore
    {
        /// <summary>
        /// Name of the file.
        /// </summary>
        public string Name;

        /// <summary>
        /// Size of the file in bytes.
        /// </summary>
        public int ByteSize;

        /// <summary>
        /// Pattern to fill the file with..
        /// </summary>
        public char? Pattern;
    }

    /// <summary>
    /// Object to hold lists of metre file erase and restore information
    /// </summary>
    public class MeterFilesEraseRestore
    {
        /// <summary>
        /// List of file names to erase.
        /// </summary>
        public System.Collections.Generic.List<string> Erase;

        /// <summary>
        /// List of file names to restore.
        /// </summary>
        public System.Collections.Generic.List<MeterFileRestore> Restore;
    }
}
