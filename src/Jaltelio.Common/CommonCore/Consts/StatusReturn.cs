/*
 * Result of a process step or a register check; Ok is Success and Fail is Failure under their
 * other names.
 */
namespace Jaltelio.Common.CommonCore.Consts
{
    public enum StatusReturn
    {
        Success = 0,
        Ok = Success,
        Failure,
        Fail = Failure,
        IgnoreWarning
    }
}
