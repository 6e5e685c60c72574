/*
 * Button whose empty OnClick override means a click raises no Click event and runs no command.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalviNix.SchematicTools.Views.Controls
{
    public class SymbolLibraryControl : Button
    {
        protected override void OnClick()
        {
        }
    }
}
