using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule.DayView;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>An appointment or holiday of the all-day area: the visible days it spans and the row it is in.</summary>
	internal class AllDayEvent
	{
		internal AllDayEvent(object eventReference, int startDay, int endDay, int height)
		{
			EventReference = eventReference; StartDay = startDay; EndDay = endDay; Height = height; Row = -1;
		}

		public object EventReference { get; private set; }
		public int StartDay { get; private set; }
		public int EndDay { get; private set; }
		public int Row { get; set; }
		public int Height { get; private set; }
		internal DateTime StartTime { get; set; }
		internal DateTime EndTime { get; set; }
	}

	/// <summary>
	/// Lays out the day view's all-day area: the appointments shown there (all-day or longer than a day) and the
	/// holidays that fall on the visible days, each in the first row free over the days it spans. It is laid
	/// out again when marked dirty.
	/// </summary>
	internal class AllDayEventManager
	{
		readonly UltraDayView dayView;
		readonly ArrayList events = new ArrayList();
		bool dirty = true;
		int rows, rowHeight;

		internal AllDayEventManager(UltraDayView dayView) { this.dayView = dayView; }

		public bool Dirty { set { if (value) dirty = true; } }

		public ArrayList Events { get { Verify(); return events; } }

		/// <summary>The area's height: its rows (at least one), with padding.</summary>
		public int AllDayEventAreaHeight
		{
			get
			{
				Verify();
				return Math.Max(1, rows) * rowHeight + 2 * AllDayEventAreaUIElement.ALLDAYEVENT_VERTICAL_PADDING + 2;
			}
		}

		public int GetHeightOfPreceedingRows(int row)
		{
			Verify();
			return AllDayEventAreaUIElement.ALLDAYEVENT_VERTICAL_PADDING + row * rowHeight;
		}

		void Verify()
		{
			if (!dirty) return;
			dirty = false;
			events.Clear();
			rows = 0;
			using (Font font = new Font(AppointmentUIElement.FONT_NAME, AppointmentUIElement.FONT_SIZE))
				rowHeight = dayView.MeasureString(new AppearanceData(), font, "Wy").Height + 6;
			VisibleDaysCollection days = dayView.VisibleDays;
			if (days.Count == 0) return;
			DateTime first = days.FirstVisibleDay.Date, last = days.LastVisibleDay.Date;

			foreach (Appointment a in dayView.CalendarInfo.Appointments)
			{
				if (!a.Visible || !dayView.DisplayAppointmentInAllDayEventArea(a)) continue;
				DateTime end = a.AllDayEvent ? a.EndDateTime.AddTicks(-1).Date : a.EndDateTime.Date;
				Add(a, a.StartDateTime.Date, end < a.StartDateTime.Date ? a.StartDateTime.Date : end, first, last, days);
			}
			foreach (Holiday h in dayView.CalendarInfo.Holidays)
				if (h.Visible) Add(h, h.StartDate, h.EndDate, first, last, days);

			// each event takes the first row that is free over all of its days
			ArrayList taken = new ArrayList();
			foreach (AllDayEvent e in events)
			{
				int row = 0;
				while (Overlaps(taken, e, row)) row++;
				e.Row = row;
				taken.Add(e);
				rows = Math.Max(rows, row + 1);
			}
		}

		static bool Overlaps(ArrayList taken, AllDayEvent e, int row)
		{
			foreach (AllDayEvent t in taken)
				if (t.Row == row && t.StartDay <= e.EndDay && t.EndDay >= e.StartDay) return true;
			return false;
		}

		void Add(object reference, DateTime start, DateTime end, DateTime first, DateTime last, VisibleDaysCollection days)
		{
			if (end < first || start > last) return;
			int startDay = -1, endDay = -1;
			for (int i = 0; i < days.Count; i++)
			{
				if (days[i].Date >= start && days[i].Date <= end)
				{
					if (startDay < 0) startDay = i;
					endDay = i;
				}
			}
			if (startDay < 0) return;
			AllDayEvent e = new AllDayEvent(reference, startDay, endDay, rowHeight);
			e.StartTime = start;
			e.EndTime = end;
			events.Add(e);
		}
	}

	/// <summary>
	/// Edits an appointment's subject in place, in a text box over the appointment. An edit begins only when
	/// BeforeAppointmentEdited is not cancelled; Enter or leaving the box saves it (AfterAppointmentEdited),
	/// Escape discards it.
	/// </summary>
	internal class InPlaceApptEditManager
	{
		readonly UltraDayView dayView;
		TextBox editor;

		internal InPlaceApptEditManager(UltraDayView dayView) { this.dayView = dayView; }

		public Appointment Appointment { get; private set; }
		public DateTime AppointmentDate { get; private set; }
		public bool EditInProgress { get { return editor != null; } }
		public bool EditIsPending { get { return false; } }
		public object Editor { get { return editor; } }

		public void StartEdit(Appointment appointment, DateTime date, bool scrolled) { StartEdit(appointment, date, scrolled, true); }

		public void StartEdit(Appointment appointment, DateTime date, bool scrolled, bool selectAll)
		{
			EndCurrentEdit(true);
			if (appointment == null || appointment.Locked) return;
			CancelableAppointmentEventArgs e = new CancelableAppointmentEventArgs(appointment);
			dayView.FireEvent(DayViewEventIds.BeforeAppointmentEdited, e);
			if (e.Cancel) return;
			UIElement element = dayView.GetUIElementFromAppointment(appointment, date);
			if (element == null) return;
			Rectangle bounds = element is AppointmentUIElement ? ((AppointmentUIElement)element).InPlaceEditorBounds : ((AllDayEventUIElement)element).InPlaceEditorBounds;
			Appointment = appointment;
			AppointmentDate = date;
			editor = new TextBox();
			editor.BorderStyle = BorderStyle.None;
			editor.Multiline = true;
			editor.Bounds = bounds;
			editor.Text = appointment.Subject;
			editor.KeyDown += OnEditorKeyDown;
			editor.LostFocus += delegate { EndCurrentEdit(true); };
			dayView.Controls.Add(editor);
			editor.Focus();
			if (selectAll) editor.SelectAll();
			else editor.Select(editor.TextLength, 0);
		}

		void OnEditorKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter) { e.Handled = true; EndCurrentEdit(true); }
			else if (e.KeyCode == Keys.Escape) { e.Handled = true; EndCurrentEdit(false); }
		}

		public void EndCurrentEdit(bool saveChanges)
		{
			TextBox box = editor;
			if (box == null) return;
			editor = null;
			Appointment appointment = Appointment;
			Appointment = null;
			if (saveChanges && box.Text != appointment.Subject)
			{
				appointment.Subject = box.Text;
				dayView.FireEvent(DayViewEventIds.AfterAppointmentEdited, new AppointmentEventArgs(appointment));
			}
			dayView.Controls.Remove(box);
			box.Dispose();
			if (!dayView.IsDisposed && dayView.CanFocus) dayView.Focus();
			dayView.Invalidate();
		}

		public void OnDispose() { EndCurrentEdit(false); }
	}
}
