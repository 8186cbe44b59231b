using System;

namespace Jaltelio.Common.Logic.ProductionOrderCore.File
{
    /// <summary>
    /// Describes an uploaded file; every member is nullable or a reference type, so a partly filled
    /// record is allowed.
    /// </summary>
    public class BaseFile
    {
        /// <summary>
        /// FileId
        /// </summary>
        public int? FileId { get; set; }

        /// <summary>
        /// File name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// File content
        /// </summary>
        public string FileContent { get; set; }

        /// <summary>
        /// Upload date
        /// </summary>
        public DateTimeOffset? UploadDate { get; set; }

        /// <summary>
        /// Nullable: null means not stated, which is different from false.
        /// </summary>
        public bool? IsLatest { get; set; }

        /// <summary>
        /// If only for developer
        /// </summary>
        public bool? ForDeveloper { get; set; }
    }
}
