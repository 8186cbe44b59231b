/*
 * STAND-IN part: a pseudo terminal pair in raw mode. The meter stand-in reads and writes the master
 * side; the program opens SlavePath as its serial port.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace MeterStandIn
{
    public sealed class PseudoTerminal : IDisposable
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int openpty(out int master, out int slave, IntPtr name, IntPtr termios, IntPtr winsize);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr ttyname(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcgetattr(int fd, IntPtr termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcsetattr(int fd, int actions, IntPtr termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(IntPtr termios);

        [DllImport("libc")]
        private static extern int close(int fd);

        private readonly int _slave;

        public string SlavePath { get; }

        public FileStream Master { get; }

        public PseudoTerminal()
        {
            if (openpty(out var master, out _slave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero) != 0)
                throw new IOException($"openpty failed ({Marshal.GetLastWin32Error()})");
            SlavePath = Marshal.PtrToStringAnsi(ttyname(_slave));
            // raw, so that nothing the meter writes is echoed back or changed on the way
            var termios = Marshal.AllocHGlobal(256);
            try
            {
                tcgetattr(_slave, termios);
                cfmakeraw(termios);
                tcsetattr(_slave, 0, termios);
            }
            finally
            {
                Marshal.FreeHGlobal(termios);
            }
            Master = new FileStream(new SafeFileHandle((IntPtr)master, true), FileAccess.ReadWrite, 1);
        }

        public void Write(byte[] data)
        {
            Master.Write(data, 0, data.Length);
            Master.Flush();
        }

        public void Dispose()
        {
            Master.Dispose();
            close(_slave);
        }
    }
}
