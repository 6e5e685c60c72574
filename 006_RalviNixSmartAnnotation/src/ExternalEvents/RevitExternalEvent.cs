using Autodesk.Revit.UI;

namespace RalviNix.SmartAnnotation.ExternalEvents
{
	/// <summary>
	/// Thin wrapper, so services raise work without holding the Revit ExternalEvent type.
	/// </summary>
	public class RevitExternalEvent : IExternalEvent
	{
		private ExternalEvent _event;
		/// <summary>
		/// Revit external event implementation.
		/// Services modify Revit data only through this interface.
		/// This prevents threading problems in the Revit add-in.
		/// </summary>
		public RevitExternalEvent(IExternalEventHandler eventHandler)
		{
			_event = ExternalEvent.Create(eventHandler);
		}

		/// <summary>
		/// Request a safe Revit update.
		/// This does not update the model right away.
		/// Creates a queued event for later handling.
		/// </summary>
		public void Raise()
		{
			// Returns at once; the handler runs later, when Revit processes its event queue.
			_event.Raise();
		}
	}
}
