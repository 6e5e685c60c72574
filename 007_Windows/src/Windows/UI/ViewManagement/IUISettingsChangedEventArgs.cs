// Declares the Windows.UI.ViewManagement.IUISettings*ChangedEventArgs interfaces, internal in the served SDK projection: the default interfaces of the event-args classes.
namespace Windows.UI.ViewManagement
{
    /// <summary>
    /// Empty interface: the attributes carry its runtime identity, the Guid giving the interface ID
    /// used for Windows Runtime interop.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::System.Runtime.InteropServices.Guid("0C7B4B3D-2EA1-533E-894D-415BC5243C29")]
    internal interface IUISettingsAnimationsEnabledChangedEventArgs
    {
    }

    /// <summary>
    /// Also memberless, so the event args expose no data through it.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::System.Runtime.InteropServices.Guid("87AFD4B2-9146-5F02-8F6B-06D454174C0F")]
    internal interface IUISettingsAutoHideScrollBarsChangedEventArgs
    {
    }

    /// <summary>
    /// Same pattern, differing only in name and Guid.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("Windows.Foundation.UniversalApiContract")]
    [global::System.Runtime.InteropServices.Guid("338AAD52-4A5D-5B59-8002-D930F608FD6E")]
    internal interface IUISettingsMessageDurationChangedEventArgs
    {
    }
}
