/*
 * Puts the static WPF Mouse class behind IMouseInputProvider, giving the current button states and
 * the pointer position relative to an element.
 */
using System.Windows;
using System.Windows.Input;

namespace RalviNix.SmartAnnotation.Views
{
    internal class MouseInputProvider : IMouseInputProvider
    {
        public MouseButtonState LeftButtonState => Mouse.LeftButton;

        public MouseButtonState RightButtonState => Mouse.RightButton;

        public Point GetMousePoint(IInputElement inputElement)
        {
            return Mouse.GetPosition(inputElement);
        }
    }
}
