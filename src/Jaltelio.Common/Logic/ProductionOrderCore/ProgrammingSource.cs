/*
 * Two programming sources, Vako and Csd, with Vako as default.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore
{
    public enum ProgrammingSource
    {
        Vako,
        Csd
    }
}
