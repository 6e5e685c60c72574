/*
 * Lifecycle contract for a disposable runner: nullable Ready, Closed and Disposed events, a native
 * window handle, async Run, Close, and Rehost into a WPF ContentControl.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace RalviNix.ElectronLib
{
    internal interface IElectronRunner : IDisposable
    {
        event EventHandler? Ready;
        event EventHandler? Disposed;
        event EventHandler? Closed;

        nint ElectronWindowHandle { get; }

        Task Run();

        void Close();

        void Rehost(ContentControl target);
    }
}
