namespace Jaltelio.Common.Logic.ProductionOrderCore {
}
