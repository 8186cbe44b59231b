/*
 * Lists the choices held in TestSetupContainer.TempSouce and returned by
 * ICtlTestBench.GetTempSouce.
 */
namespace PelmeZa.Enums
{
    public enum TempSouceType
    {
        ManualInput,
        PtOverSps,
        TempFlansh
    }
}
