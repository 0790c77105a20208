using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarAgent.Appointments;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Summary description for AppointmentToolbar.
	/// </summary>
	public class AppointmentToolbar
	{
		/// <summary>
		/// tb sizes available
		/// </summary>
		public enum Sizes
		{
			/// <summary>the small size</summary>
			Small,
			/// <summary>the medium size</summary>
			Medium,
			/// <summary>the large size</summary>
			Large,
		}
		/// <summary>
		/// the space reserved beside the buttons when opened
		/// </summary>
		public enum Actions { OpenSend = 40 }
		/// <summary>
		/// Appointment we are drawing a toolbar    for
		/// </summary>
		private Appointment appointment;
		/// <summary>
		/// element we are drawing within
		/// </summary>
		private UIElement element;
		/// <summary>
		/// size of toolbar
		/// </summary>
		private Sizes size;
		/// <summary>
		/// runtime left
		/// </summary>
		private int left = 0;

		/// <summary>
		/// the buttons added
		/// </summary>
		private ArrayList buttons = new ArrayList();

		/// <summary>
		/// The handler
		/// </summary>
		private IFireAppointmentToolbarAction handler;

		/// <summary>
		/// default
		/// </summary>
		public AppointmentToolbar(UIElement _element, int reserve, Sizes _size) : this ( _element, reserve, _size, null, false ) 
		{ }

		/// <summary>
		/// Constructor initialises calendar
		/// </summary>
		public AppointmentToolbar(UIElement _element, int reserve, Sizes _size, IFireAppointmentToolbarAction _handler, bool justMenu)
		{
			// remember the handler
			this.handler = _handler;

			// remember element and size
			this.element = _element;
			// The size is cast to an index into the three-slot image arrays in
			// AppointmentToolButton, so it must stay Small, Medium or Large.
			this.size = _size;

			// get element
			this.appointment = element.GetContext(typeof(Appointment)) as Appointment;

			// ok, add the menu button
			AddButton(AppointmentToolButton.Styles.Menu); 

			// The menu button is always added first, so it takes the rightmost slot and the others
			// stack to its left.
			if(!justMenu)
			{
			// if is a reoccurance override
			if ( appointment.IsRecurrence || appointment.Recurs )
				AddButton(AppointmentToolButton.Styles.Reoccur);
			// Reminder is read only when HasReminder is true, so both checks stay in this order.
			if ( appointment.HasReminder == true && appointment.Reminder.Enabled == true ) 
				AddButton(AppointmentToolButton.Styles.Alarm);
			// Buttons are added right to left; left accumulates the widths so each new one sits
			// beside the last.
			if ( appointment.Attachments.Count > 0 )
				AddButton(AppointmentToolButton.Styles.Attachments);
			// do spacer
			if ( buttons.Count > 1 )
				AddButton(AppointmentToolButton.Styles.Spacer);
			}
		}

		/// <summary>
		/// add a button element
		/// </summary>
		/// <param name="style"></param>
		private void AddButton ( AppointmentToolButton.Styles style )
		{
			// create button
			AppointmentToolButton b = new AppointmentToolButton(element, appointment, style, size);
			// shift left
			left = b.ShiftLeft(left);
			// add element
			element.ChildElements.Add(b);
			// Only buttons created while a handler is present are wired, so a toolbar built with
			// the default constructor never responds to clicks.
			buttons.Add(b);

			// wire to handler
			if ( handler != null )
				b.ElementClick += new UIElementEventHandler(OnClick);
		}

		/// <summary>
		/// fire handler
		/// </summary>
		private void OnClick ( object sender, UIElementEventArgs e )
		{
			// Only AppointmentToolButton elements are wired to this handler, so the cast holds.
			AppointmentToolButton tb = (AppointmentToolButton)e.Element;
			switch ( tb.Style )
			{
				// Alarm, Menu and Reoccur only raise an event; the handler decides what to open.
				case AppointmentToolButton.Styles.Alarm:
				{
					if ( handler != null )
					{
						AppointmentToolbarEventArgs args = new AppointmentToolbarEventArgs(appointment);
						args.ShowAlarmProperties = true;
						this.handler.FireAppointmentToolbarAction(args);
					}
					break;
				}
				// The attachment list opens without a handler, just below the clicked button in
				// screen coordinates.
				case AppointmentToolButton.Styles.Attachments:
				{
					// setup dropdown
					AttachmentList list = new AttachmentList(appointment.Attachments);
					// position and show
					list.Location = e.Element.Control.PointToScreen(new Point(e.Element.Rect.Left, e.Element.Rect.Bottom) );
					list.Show();
					break;
				}
				// Spacer, Attendees and Conflict have no case, so clicking them does nothing.
				case AppointmentToolButton.Styles.Menu:
				{
					if ( handler != null )
					{
						AppointmentToolbarEventArgs args = new AppointmentToolbarEventArgs(appointment);
						args.AppointmentMenu = true;
						this.handler.FireAppointmentToolbarAction(args);
					}
					break;
				}
				case AppointmentToolButton.Styles.Reoccur:
				{
					if ( handler != null )
					{
						AppointmentToolbarEventArgs args = new AppointmentToolbarEventArgs(appointment);
						args.ShowRecurrenceProperties = true;
						this.handler.FireAppointmentToolbarAction(args);
					}
					break;
				}
			}
		}



	}
}
