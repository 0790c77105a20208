/*
 * Wraps already-created editor controls in tab pages. Each subclass of the abstract TabPage base
 * takes its control, resets it to a shared light grey, docks it to fill the page and, for most,
 * clears its bound object before hosting it. The caller creates and passes in the inner control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace SynoNor.Properties
{
	/// <summary>
	/// Summary description for PropertyTabs.
	/// </summary>
	public abstract class PropertyTab : System.Windows.Forms.TabPage
	{
		/// <summary>
		/// The given name becomes the tab's caption through the TabPage constructor.
		/// </summary>
		public PropertyTab(string _name) : base(_name)
		{
		}
	}

	/// TabCalendarInfo
	public class TabCalendarInfo : PropertyTab
	{
		public TabCalendarInfo(string _name, CalendarInfo _calInfo) : base(_name)
		{
			InitControl(_calInfo);
			Controls.Add(_calInfo);
		}
	
		protected void InitControl(CalendarInfo calInfo)
		{
			// The same RGB 232,232,232 grey is used by every tab in this file, so the pages look
			// alike.
			calInfo.BackColor = Color.FromArgb(232, 232, 232);
			// The hosted control starts with no calendar assigned.
			calInfo.Calendar = null;
			calInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			calInfo.Location = new System.Drawing.Point(0, 0);
			calInfo.Name = "calendarInfo";
		}
	}

	/// <summary> 
	/// TabEventInfo
	/// </summary>
	public class TabEventInfo : PropertyTab
	{
		public TabEventInfo(string _name, AppointmentInfo _appInfo) : base(_name)
		{
			// This tab adds its control before configuring it, while the other tabs configure
			// first; Dock Fill sizes it to the page either way.
			Controls.Add(_appInfo);
			InitControl(_appInfo);
		}

		protected void InitControl(AppointmentInfo appInfo)
		{
			appInfo.Appointment = null;
			appInfo.BackColor = Color.FromArgb(232, 232, 232);
			appInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			appInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			appInfo.Location = new System.Drawing.Point(0, 0);
			appInfo.Name = "appointmentInfo";
			// Dock Fill resizes the control to the page on layout, so this size only holds until
			// then.
			appInfo.Size = new System.Drawing.Size(392, 509);
			appInfo.TabIndex = 0;
		}
	}

	/// TabLocation
	public class TabLocation : PropertyTab
	{
		public TabLocation(string _name, LocationControl _location) : base(_name)
		{
			InitControl(_location);
			Controls.Add(_location);
		}
	
		protected void InitControl(LocationControl _location)
		{
			_location.BackColor = Color.FromArgb(232, 232, 232);
			_location.Dock = System.Windows.Forms.DockStyle.Fill;
			_location.Location = new System.Drawing.Point(0, 0);
			_location.Size = new System.Drawing.Size(392, 509);
		}
	}
	
	/// <summary>
	/// Summary description for TabReoccur.
	/// </summary>
	public class TabReoccur : PropertyTab
	{
		public TabReoccur(string _name, AppointmentRecurrance _appRecurrance) : base(_name)
		{
			InitControl(_appRecurrance);
			Controls.Add(_appRecurrance);
		}

		protected void InitControl(AppointmentRecurrance _appRecurrance)
		{
			// The recurrence control starts with no appointment bound.
			_appRecurrance.Appointment = null;
			_appRecurrance.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			_appRecurrance.Dock = System.Windows.Forms.DockStyle.Fill;
			_appRecurrance.Location = new System.Drawing.Point(0, 0);
			_appRecurrance.Name = "appointmentRecurrance";
			_appRecurrance.Size = new System.Drawing.Size(392, 509);
			_appRecurrance.TabIndex = 0;
		}
	}
}
