/*
 * Base window that takes the WPF window behind a native handle as its owner; if the handle has no
 * WPF root window, no owner is set.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace RalviNix.SmartAnnotation.Views
{
    public abstract class BaseModalView : Window
    {
        protected BaseModalView(IntPtr ownerHandle)
        {
            var hl = HwndSource.FromHwnd(ownerHandle);
            if (hl?.RootVisual is Window ownerWindow)
            {
                Owner = ownerWindow;
            }
        }
    }
}
