/*
 * Kinds of measurement a test records; Empty is the default.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    public enum TestTypeMeasured { Empty, FlashFirmware, GetAnswerFromPcbDevice, QrCodeRead, ReadFromMeasuringDevice };
}
