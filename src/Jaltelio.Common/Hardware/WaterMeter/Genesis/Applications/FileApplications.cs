/*
 * Holds one application read from an update file: its identity, version, CRC, a validity flag, its
 * raw bytes and its position within a container file.
 */
using System.Collections.Generic;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications
{
    public class FileApplications
    {
        public string          AppName;            // name of this application
        public string          BinaryFilename;     // application (bin) filename
        public string          MeterFilename;      // application (meter) filename
        public byte            AppId;              // id of controller application
        public uint            Version;            // version of this application
        public string          StrVersion;         // string format of version
        public ushort          Crc;                // crc of this application

        /// <summary>
        /// The constructor sets only BinaryFilename, so this and every other field keep their
        /// defaults until assigned.
        /// </summary>
        public bool            IsValid = false;

        public int             Part = 0;           // in case of splitted meter app: current used part

        /// <summary>
        /// The defaults describe an unsplit application: Parts is 1 and Part is 0.
        /// </summary>
        public int             Parts = 1;          // in case of splitted application: total amount of parts

        public int             MeterFileOffset = 0;// offset within container file to start of app

        /// <summary>
        /// Created empty, so bytes can be appended without a null check.
        /// </summary>
        public List<byte>      BinData = new List<byte>();    // raw binary data of application

        public FileApplications(string binaryFilename)
        {
            BinaryFilename = binaryFilename;
        }
    }
}
