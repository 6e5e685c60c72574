// Stand-in for ModernWpf.Controls.AutoSuggestBoxTextChangedEventArgs: the arguments of AutoSuggestBox.TextChanged.
using System;

namespace ModernWpf.Controls
{
    public sealed class AutoSuggestBoxTextChangedEventArgs : EventArgs
    {
    }
}
