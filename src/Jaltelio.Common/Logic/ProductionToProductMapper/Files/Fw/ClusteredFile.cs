/*
 * Plain data holder for one selectable file row: a selection flag, the file's own fields, and
 * nullable fields prefixed CordonelFwFile that may be absent.
 */
using System;

namespace Logic.ProductionToProductMapper.Files.Fw
{
    /// <summary>
    /// Flat record of one firmware file; the CordonelFwFile_ fields are nullable and stay null when
    /// the file has no linked Cordonel firmware entry.
    /// </summary>
    public class ClusteredFile
    {
        public bool IsSelected { get; set; }

        public int FileId { get; set; }
        public string FileName { get; set; }
        public bool FileIsLatest { get; set; }
        public DateTime FileDate { get; set; }
        public bool FileIsForDeveloperOnly { get; set; }
        public int FileCategoryID { get; set; }
        public bool FileIsDeleted { get; set; }
        //Cordonel Files
        public int? CordonelFwFile_id { get; set; }
        public int? CordonelFwFile_FileClusterStoreId { get; set; }
        public int? CordonelFwFile_Dn { get; set; }
        public int? CordonelFwFile_Type { get; set; }
    }
}
