// Stand-in for ModernWpf.Controls.SplitButtonClickEventArgs: the arguments of SplitButton.Click.
using System;

namespace ModernWpf.Controls
{
    public sealed class SplitButtonClickEventArgs : EventArgs
    {
    }
}
