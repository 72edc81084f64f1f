using System;
using System.Runtime.InteropServices;

namespace PSSDK
{
    /// <summary>
    /// Native library loaded at run time, whose exports are bound by name as delegates
    /// </summary>
    sealed class UnmanagedLibrary : IDisposable
    {
        /// <summary>
        /// True on Windows (kernel32), false elsewhere (libdl)
        /// </summary>
        private static readonly bool isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// Handle of the loaded library
        /// </summary>
        private IntPtr handle;

        /// <summary>
        /// Loads the native library
        /// </summary>
        /// <param name="fileName">File name of the library, looked up on the system's library path</param>
        /// <exception cref="DllNotFoundException">Thrown if the library cannot be loaded</exception>
        public UnmanagedLibrary(String fileName)
        {
            handle = isWindows ? LoadLibrary(fileName) : dlopen(fileName, RTLD_NOW);
            if (handle == IntPtr.Zero)
            {
                throw new DllNotFoundException(isWindows ? fileName : Marshal.PtrToStringAnsi(dlerror()));
            }
        }

        /// <summary>
        /// Binds an export of the library
        /// </summary>
        /// <typeparam name="TDelegate">Delegate type of the export</typeparam>
        /// <param name="name">Name of the export</param>
        /// <returns>The export as a TDelegate</returns>
        /// <exception cref="EntryPointNotFoundException">Thrown if the library has no such export</exception>
        public TDelegate GetUnmanagedFunction<TDelegate>(String name) where TDelegate : class
        {
            IntPtr function = isWindows ? GetProcAddress(handle, name) : dlsym(handle, name);
            if (function == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(name);
            }
            return Marshal.GetDelegateForFunctionPointer(function, typeof(TDelegate)) as TDelegate;
        }

        /// <summary>
        /// Frees the library; its bound exports must not be called afterwards
        /// </summary>
        public void Dispose()
        {
            if (isWindows) FreeLibrary(handle); else dlclose(handle);
            handle = IntPtr.Zero;
        }

        /// <summary>
        /// dlopen flag: resolve every symbol at load time
        /// </summary>
        private const int RTLD_NOW = 2;

        /// <summary>
        /// kernel32 LoadLibrary
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(String fileName);

        /// <summary>
        /// kernel32 GetProcAddress
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern IntPtr GetProcAddress(IntPtr module, String name);

        /// <summary>
        /// kernel32 FreeLibrary
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr module);

        /// <summary>
        /// libdl dlopen
        /// </summary>
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(String fileName, int flags);

        /// <summary>
        /// libdl dlsym
        /// </summary>
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, String name);

        /// <summary>
        /// libdl dlclose
        /// </summary>
        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr handle);

        /// <summary>
        /// libdl dlerror
        /// </summary>
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlerror();
    }
}
