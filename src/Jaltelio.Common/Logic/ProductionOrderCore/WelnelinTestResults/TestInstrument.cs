/*
 * Test instruments a result can name, with Empty as default.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    public enum TestInstrument { Empty, JLinkFlasher, KeyenceBarcoderReader, Multimeter, Pcb };
}
