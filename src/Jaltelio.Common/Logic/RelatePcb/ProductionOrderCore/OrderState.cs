/*
 * Seven order states with implicit values 0 to 6, Created being the default.
 */
namespace Jaltelio.Common.Logic.RelatePcb.ProductionOrderCore
{
    public enum OrderState
    {
        Created,
        PressureTested,
        FullyAssembled,
        HydraulicPrepared,
        HydraulicTuned,
        HydraulicTestSuccessfully,
        FinalCheckSuccessfully
    }
}
