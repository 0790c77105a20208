/*
 * A list of calendars, optionally tied to a group, filled from the database through CalendarDAO.
 * Remove deletes a calendar from both the database and the list, while RemoveNoDb only drops it
 * from the list.
 */
using System;
using System.Collections;

using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.DAO;

namespace Renrero.Shared.CalendarBeans.Calendars
{
	public class ICCalendars : ICCalendarsBean, IEnumerable
	{
		private ICGroup group;
		private ArrayList calendars;

		public ICCalendars()
			: this((ICGroup)null)
		{
		}

		public ICCalendars(ICGroup _group)
		{
			group = _group;
			calendars = new ArrayList();
		}

		public int Add(ICCalendarBean calendar)
		{
			return calendars.Add(calendar);
		}

		public int Add(ICCalendarBean calendar, ICGroup group)
		{
			// The calendar is stamped with the group's ID before it joins the list; the group
			// object itself is not stored.
			calendar.GroupId = group.ID;
			return Add(calendar);
		}

		public bool Load()
		{
			CalendarDAO.Instance.LoadAll(this);
			// Returns true only when at least one calendar is in the list after loading.
			return calendars.Count > 0;
		}

		public ICCalendarBean CreateCalendar()
		{
			// Not added to the list; the caller has to add it.
			return new ICCalendar(ICCalendar.defaultCalendarName);
		}

		public void Remove(ICCalendarBean cal)
		{
			CalendarDAO.Instance.Delete(cal);
			calendars.Remove(cal);
		}

		public void RemoveNoDb(ICCalendarBean cal)
		{
			calendars.Remove(cal);
		}

		public bool Contains(ICCalendarBean cal)
		{
			return calendars.Contains(cal);
		}

		public IEnumerator GetEnumerator()
		{
			return calendars.GetEnumerator();
		}

		public int Count
		{
			get
			{
				return calendars.Count;
			}
		}

		public ICCalendarBean this[int index]
		{
			get
			{
				return (ICCalendarBean)calendars[index];
			}
		}
	}
}
