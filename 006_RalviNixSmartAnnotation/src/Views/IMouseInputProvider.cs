using System.Windows;
using System.Windows.Input;

namespace RalviNix.SmartAnnotation.Views
{
	/// <summary>
	/// A provider for mouse movement
	/// </summary>
	public interface IMouseInputProvider
	{
		/// <summary>
		/// Gets mouse point position
		/// </summary>
		/// <returns>Point position of the cursor in the screen</returns>
		Point GetMousePoint(IInputElement inputElement);

		/// <summary>
		/// Gets MouseButtonState of left button
		/// </summary>
		MouseButtonState LeftButtonState { get; }

		/// <summary>
		/// Gets MouseButtonState of right button
		/// </summary>
		MouseButtonState RightButtonState { get; }
	}
}
