using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// The base of the schedule's view controls: the calendar info whose data they show and the calendar look
	/// whose appearances they use (each made on first use when none is set), the appearances of the control,
	/// change notification from its sub-objects, and the date-format helpers of the headers.
	/// </summary>
	public abstract class UltraScheduleControlBase : UltraControlBase
	{
		UltraCalendarInfo calendarInfo;
		UltraCalendarLook calendarLook;
		AppearancesCollection appearances;
		PropChangeEventHandler subObjectPropChangeHandler;

		[DefaultValue(null)]
		public UltraCalendarInfo CalendarInfo
		{
			get
			{
				if (calendarInfo == null) CalendarInfo = new UltraCalendarInfo();
				return calendarInfo;
			}
			set
			{
				if (value == calendarInfo) return;
				UltraCalendarInfo old = calendarInfo;
				calendarInfo = value;
				OnCalendarInfoAttach(value, old);
				NotifyPropChange(PropertyIds.CalendarInfo);
			}
		}

		[DefaultValue(null)]
		public UltraCalendarLook CalendarLook
		{
			get
			{
				if (calendarLook == null) CalendarLook = new UltraCalendarLook();
				return calendarLook;
			}
			set
			{
				if (value == calendarLook) return;
				UltraCalendarLook old = calendarLook;
				calendarLook = value;
				OnCalendarLookAttach(value, old);
				NotifyPropChange(PropertyIds.CalendarLook);
			}
		}

		protected virtual void OnCalendarInfoAttach(UltraCalendarInfo newInfo, UltraCalendarInfo oldInfo) { }
		protected virtual void OnCalendarLookAttach(UltraCalendarLook newLook, UltraCalendarLook oldLook) { }

		public AppearancesCollection Appearances { get { return appearances ?? (appearances = new AppearancesCollection()); } }

		AppearanceHolder viewAppearanceHolder;

		/// <summary>The holder of the appearance of the month, week and year views, made on first use.</summary>
		internal AppearanceHolder ViewAppearanceHolder
		{
			get
			{
				if (viewAppearanceHolder == null)
				{
					viewAppearanceHolder = new AppearanceHolder();
					viewAppearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
					viewAppearanceHolder.Collection = Appearances;
				}
				return viewAppearanceHolder;
			}
		}

		internal bool HasViewAppearance { get { return viewAppearanceHolder != null && viewAppearanceHolder.HasAppearance; } }

		/// <summary>Whether the control draws flat (thinner) header borders.</summary>
		public bool FlatMode { get; set; }

		/// <summary>The root of the control's display.</summary>
		public UIElement UIElement { get { return ControlUIElement; } }

		#region Change notification

		protected PropChangeEventHandler SubObjectPropChangeHandler
		{
			get { return subObjectPropChangeHandler ?? (subObjectPropChangeHandler = new PropChangeEventHandler(OnSubObjectPropChanged)); }
		}

		/// <summary>A sub-object changed: the display is laid out and drawn again.</summary>
		protected virtual void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
			if (IsHandleCreated) ControlUIElement.DirtyChildElements(true);
		}

		protected void NotifyPropChange(PropertyIds propId) { NotifyPropChange(propId, null); }

		/// <summary>A property of the control changed: the display is laid out and drawn again.</summary>
		protected virtual void NotifyPropChange(PropertyIds propId, PropChangeInfo trigger)
		{
			if (IsHandleCreated) ControlUIElement.DirtyChildElements(true);
		}

		#endregion

		#region Formats

		/// <summary>Puts the calendar's own name of the day of the week (when it has one) in place of dddd and ddd.</summary>
		internal void ApplyDayOfWeekDescriptionToFormatString(DateTime date, ref string format)
		{
			DayOfWeek day = CalendarInfo.DaysOfWeek[date.DayOfWeek];
			if (!string.IsNullOrEmpty(day.LongDescription)) ReplaceIfNotInsideLiteralString("dddd", Literal(day.LongDescription), ref format);
			if (!string.IsNullOrEmpty(day.ShortDescription)) ReplaceIfNotInsideLiteralString("ddd", Literal(day.ShortDescription), ref format);
		}

		/// <summary>Months have no names of the calendar's own in this build: the culture's stand.</summary>
		internal void ApplyMonthOfYearDescriptionToFormatString(DateTime date, ref string format) { }

		static string Literal(string text) { return "'" + text.Replace("'", "") + "'"; }

		/// <summary>Replaces each occurrence of find outside quoted literals.</summary>
		internal static void ReplaceIfNotInsideLiteralString(string find, string replace, ref string format)
		{
			StringBuilder sb = new StringBuilder();
			bool inLiteral = false;
			for (int i = 0; i < format.Length;)
			{
				char c = format[i];
				if (c == '\'' || c == '"') { inLiteral = !inLiteral; sb.Append(c); i++; continue; }
				if (!inLiteral && string.CompareOrdinal(format, i, find, 0, find.Length) == 0)
				{
					sb.Append(replace);
					i += find.Length;
					continue;
				}
				sb.Append(c);
				i++;
			}
			format = sb.ToString();
		}

		static bool IsFormatLetter(char c) { return "dMyhHmstfgzK".IndexOf(c) >= 0; }

		/// <summary>Removes the separators and literals at the start and end of a date format.</summary>
		internal static void StripLiteralsOffEndsOfDateFormatString(ref string format)
		{
			int start = 0, end = format.Length;
			while (start < end && !IsFormatLetter(format[start]))
			{
				if (format[start] == '\'') { int close = format.IndexOf('\'', start + 1); start = close < 0 ? end : close + 1; }
				else start++;
			}
			while (end > start && !IsFormatLetter(format[end - 1]))
			{
				if (format[end - 1] == '\'') { int open = format.LastIndexOf('\'', end - 2); end = open < start ? start : open; }
				else end--;
			}
			format = format.Substring(start, end - start);
		}

		/// <summary>Removes the year from a date format.</summary>
		internal static void StripYearPortionFromFormatString(ref string format)
		{
			ReplaceIfNotInsideLiteralString("y", string.Empty, ref format);
		}

		/// <summary>Tidies a format after parts were removed: doubled spaces and separators left behind.</summary>
		internal static void CleanFormatString(ref string format)
		{
			string before;
			do
			{
				before = format;
				format = format.Replace("  ", " ").Replace(", ,", ",").Replace(" ,", ",").Replace(",,", ",").Replace("//", "/").Replace("..", ".").Replace("--", "-");
			} while (format != before);
		}

		/// <summary>An appointment's start (or end) time, in the culture's short time pattern.</summary>
		internal static string GetFormattedAppointmentTime(Appointment appointment, bool endTime)
		{
			return (endTime ? appointment.EndDateTime : appointment.StartDateTime).ToString("t", CultureInfo.CurrentCulture);
		}

		/// <summary>The tool tip of an appointment: its times, subject and location.</summary>
		internal static string GetAppointmentToolTipText(Appointment appointment)
		{
			string text = GetFormattedAppointmentTime(appointment, false) + "-" + GetFormattedAppointmentTime(appointment, true) + " " + appointment.Subject;
			return string.IsNullOrEmpty(appointment.Location) ? text : text + " (" + appointment.Location + ")";
		}

		/// <summary>Whether the date is in a month drawn in the alternate shade (every other month).</summary>
		internal static bool IsMonthAlternate(DateTime date) { return date.Month % 2 == 0; }

		#endregion
	}
}
