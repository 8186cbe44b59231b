/*
 * Names three firmware types, declared in the order shown.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.FW
{
    public enum CordonelFWTypeEnum
    {
        EMEA_433,
        EMEA_868,
        NA
    }
}
