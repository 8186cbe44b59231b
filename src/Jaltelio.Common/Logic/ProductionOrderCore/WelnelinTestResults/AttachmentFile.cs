/*
 * Two attachment values: one named file entry, or Empty.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    public enum AttachmentFile { DatenGenesisMfgradiotest433MHzV324Bin, Empty };
}
