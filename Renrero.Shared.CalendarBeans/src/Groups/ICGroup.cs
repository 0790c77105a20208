/*
 * Holds a titled group of calendars together with its display state (checked, expanded), a list
 * position and a synchronisation marker. Groups built from a title alone get a new Guid, are
 * checked, expanded and at position 0, and are marked dirty throughout; groups rebuilt from stored
 * values start with that marker cleared.
 */
namespace Renrero.Shared.CalendarBeans.Groups
{
	using System;
	using Renrero.Shared.CalendarBeans.Calendars;
	using Renrero.Shared.CalendarBeans.DAO;
	using Renrero.Synchronize;

	public class ICGroup
	{
		private string title;
		private Guid id;
		private bool check;
		private bool expanded;

		private ICCalendars calendars = new ICCalendars();
		private short listOrder;

		private SynchroniseRequired dirty = new SynchroniseRequired();

		public Guid ID
		{
			get{ return id; }
			set{ id = value; }
		}
		public short ListOrder
		{
			get{ return listOrder; }
			set{ listOrder = value; }
		}
		public bool Checked
		{
			get{ return check ; }
			set{ check = value; }
		}
		public bool Expanded
		{
			get{ return expanded; }
			set{ expanded = value; }
		}

		public string Title
		{
			get{ return title ; }
			set{ title = value; }
		} 

		public ICCalendars Calendars
		{
			get{ return calendars; }
		}
		public SynchroniseRequired Dirty
		{
			get{ return dirty; }
		}

		public ICGroup(string _title) : this(Guid.NewGuid(),
			_title,
			true, // checked 
			true, // expanded
			0)
		{ 
			// The chained constructor runs first and clears dirty.All, so this line must come
			// after it to flag the new group.
			dirty.All = true;
		}
		public ICGroup(Guid _id, string _title, bool _checked, bool _expanded, short order)
		{
			listOrder = order;
			id       = _id;
			title    = _title;
			check    = _checked;
			expanded = _expanded;
			dirty.All = false;
		}
	
		public void Add(ICCalendarBean cal)
		{
			// Skips a calendar the collection already reports as contained, so adding the same one
			// twice leaves one entry.
			if(!Calendars.Contains(cal))
			{
				// Passes this group along with the calendar.
				Calendars.Add(cal, this);
			}
		}
		public override string ToString()
		{
			return title;
		}
	}
} // Groups
