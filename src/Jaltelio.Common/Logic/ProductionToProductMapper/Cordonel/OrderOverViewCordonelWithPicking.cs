/*
 * Bundles an OrderOverViewCordonel, its PickingCompareItem and a production date; the references
 * may stay null, and the date defaults to DateTime.MinValue.
 */
using Jaltelio.Common.Logic.ProductionOrderCore.OrderData;
using System;

namespace Logic.ProductionToProductMapper.Cordonel
{
    public class OrderOverViewCordonelWithPicking
    {
        public OrderOverViewCordonel OrderOverViewCordonel { get; set; }

        public PickingCompareItem PickingCompareItem { get; set; }

        public DateTime WelnelinProductionDate { get; set; }
    }
}
