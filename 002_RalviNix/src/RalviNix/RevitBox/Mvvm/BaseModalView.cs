using System;
using System.Windows;
using System.Windows.Interop;

namespace RalviNix.RevitBox.Mvvm
{
    public abstract class BaseModalView : Window
    {
        /// <summary>
        /// Owner is set only when the handle belongs to a WPF window.
        /// </summary>
        protected BaseModalView(IntPtr ownerHandle)
        {
            if (HwndSource.FromHwnd(ownerHandle)?.RootVisual is Window ownerWindow)
            {
                Owner = ownerWindow;
            }
        }
    }
}
