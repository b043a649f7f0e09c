/*
 * Forces a full garbage collection, waits for finalizers, and on Windows NT asks the system to
 * trim the process's working set.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundInstaller.ViewModels.SoundResDll
{
    public class FlushMemory
    {
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        public static extern bool SetProcessWorkingSetSize(System.IntPtr proc, System.IntPtr min, System.IntPtr max);
        public static void Flush()
        {   //强制清除系统垃圾
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Passing -1 for both minimum and maximum asks Windows to remove as many pages as
                // it can from the working set.
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, (System.IntPtr)(-1), (System.IntPtr)(-1));
            }
        }

    }
}
