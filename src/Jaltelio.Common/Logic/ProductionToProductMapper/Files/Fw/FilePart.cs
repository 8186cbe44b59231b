/*
 * Serializable data holder for one part of a file, linked to its parent by ParentFileId, with its
 * bytes, length and checksum value.
 */
using System;

namespace Logic.ProductionToProductMapper.Files.Fw
{
    /// <summary>
    /// Marked serializable so a file part can be passed or stored as a whole, content bytes
    /// included.
    /// </summary>
    [Serializable]
    public class FilePart
    {
        public int ParentFileId { get; set; }

        public int FileId { get; set; }

        public string FileName { get; set; }


        public string SubDirectory { get; set; }

        public byte[] FileContent { get; set; }

        public int FileContentLength { get; set; }

        /// <summary>
        /// Checksum over FileContent; keep it in step whenever the content changes.
        /// </summary>
        public ushort FileContentCrc16CcittMsb { get; set; }
    }
}
