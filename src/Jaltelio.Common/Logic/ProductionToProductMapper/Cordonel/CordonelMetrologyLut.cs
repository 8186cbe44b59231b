/*
 * Describes one metrology lookup table file: its identity, meter size, region, CRC, length,
 * version and raw bytes, and a flag for the version current in production.
 */
using System;
using Jaltelio.Common.Logic.ProductionOrderCore.OrderData;

namespace Logic.ProductionToProductMapper.Cordonel
{
    public class CordonelMetrologyLut
    {
        public int Id { get; set; }
        public int FileId { get; set; }
        public string FileName { get; set; }
        public MeterSize MeterSize { get; set; }
        public string Region { get; set; }
        public int FileCrc { get; set; }
        public bool CurrentVersionForProd { get; set; }
        public int DataLength { get; set; }
        public string Version { get; set; }
        public byte[] FileContent { get; set; }

        /// <summary>
        /// Any display that calls ToString shows the file name; this returns null while FileName is
        /// unset.
        /// </summary>
        public override string ToString()
        {
            return FileName;
        }
    }
}
