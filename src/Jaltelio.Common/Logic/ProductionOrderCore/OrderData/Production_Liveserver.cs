namespace Jaltelio.Common.Logic.ProductionOrderCore.OrderData {
}
