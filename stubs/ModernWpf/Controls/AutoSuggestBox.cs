// Stand-in for ModernWpf.Controls.AutoSuggestBox: a text box raising TextChanged, with a placeholder shown as its tooltip.
using System.Windows.Controls;

namespace ModernWpf.Controls
{
    public class AutoSuggestBox : ContentControl
    {
        private readonly TextBox _textBox = new TextBox();

        public event TypedEventHandler<AutoSuggestBox, AutoSuggestBoxTextChangedEventArgs> TextChanged;

        public AutoSuggestBox()
        {
            Content = _textBox;
            _textBox.TextChanged += (sender, e) => TextChanged?.Invoke(this, new AutoSuggestBoxTextChangedEventArgs());
        }

        public string Text
        {
            get => _textBox.Text;
            set => _textBox.Text = value;
        }

        public string PlaceholderText
        {
            get => _textBox.ToolTip as string;
            // Stored as the tooltip here; ModernWpf shows placeholder text inside the empty box.
            set => _textBox.ToolTip = value;
        }
    }
}
