// Stand-in for Syncfusion.Windows.Tools.Controls.ComboBoxAdv: a plain combo box holding the properties the XAML sets; SelectedItems holds the selected item.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.Windows.Tools.Controls
{
    public class ComboBoxAdv : ComboBox
    {
        public string DefaultText { get; set; }
        public bool AllowMultiSelect { get; set; }
        public bool ShowClearButton { get; set; }
        public Brush MarkerColor { get; set; }
        public FontWeight DropDownFontWeight { get; set; }
        public FontStyle DropDownFontStyle { get; set; }
        public double DropDownFontSize { get; set; }
        public double MinimumPopUpWidth { get; set; }
        public Brush PopUpBorderBrush { get; set; }

        public string DisplayMember
        {
            get => DisplayMemberPath;
            set => DisplayMemberPath = value;
        }

        /// <summary>
        /// At most the single SelectedItem, even with AllowMultiSelect; Syncfusion's ComboBoxAdv
        /// keeps every selected item here.
        /// </summary>
        public IEnumerable SelectedItems => SelectedItem == null ? new object[0] : new[] { SelectedItem };
    }
}
