/*
 * Serializable data holder for one part of a file, linked to its parent by ParentFileId, with its
 * bytes, length and checksum value.
 */
using System;

namespace Logic.ProductionToProductMapper.Files.Fw
{
    [Serializable]
    public class FilePart
    {
        public int ParentFileId { get; set; }

        public int FileId { get; set; }

        public string FileName { get; set; }


        public string SubDirectory { get; set; }

        public byte[] FileContent { get; set; }

        public int FileContentLength { get; set; }

        public ushort FileContentCrc16CcittMsb { get; set; }
    }
}
