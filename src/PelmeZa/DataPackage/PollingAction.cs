/*
 * Values returned by ICtlPreadjustment.GetPollingAction to tell the polling caller what comes
 * next.
 */
namespace PelmeZa.DataPackage
{
    public enum PollingAction
    {
        DoFlush,
        IsDone,
        IsOnError,
        IsBusy,
        RequestTemp
    }
}
