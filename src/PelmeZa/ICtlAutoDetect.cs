/*
 * Declares a disposable COM dispatch interface that takes a slot count in Init and has Start,
 * IsDone, per-slot getters for error text and serial number, and Kill.
 */
using System;
using System.Runtime.InteropServices;

namespace PelmeZa
{    
    /// <summary>
    /// Visible in COM 
    /// </summary>
    [Guid("50E93D73-554F-4008-BE54-BA66B4E11112")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICtlAutoDetect : IDisposable
    {
        void Init(int Slots);
        void Start();
        string GetErrorText(int Slot);
        string GetSerialNumber(int Slot);
        bool IsDone();
        void Kill();
    }
}
