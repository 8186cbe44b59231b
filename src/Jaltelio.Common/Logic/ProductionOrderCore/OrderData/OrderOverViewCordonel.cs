/*
 * A plain data holder of five settable integers keyed by an order number, with no logic or
 * validation.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.OrderData
{
    public class OrderOverViewCordonel
    {
        public int OrderNumber { get; set; }
        public int Count { get; set; }
        public int AssignedPicking { get; set; }
        public int PressureTested { get; set; }
        public int HeliumTested { get; set; }
    }
}
