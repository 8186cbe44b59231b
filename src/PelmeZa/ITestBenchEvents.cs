using System;
using System.Runtime.InteropServices;
using PelmeZa.Enums;

namespace PelmeZa
{
    /// <summary>
    /// The events handler in LabView thats exposed to C#. Used to indicate the c# testbench has completed and results so far should be returned.
    /// </summary>
    [Guid("93398AD7-0534-43CE-908C-B016B61BFFBC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    // Visible in COM 
    [ComVisible(true)]    
    public interface ITestBenchEvents
    {
        //One of the event handler functions
        void OnUserInputDone();
    }
}
