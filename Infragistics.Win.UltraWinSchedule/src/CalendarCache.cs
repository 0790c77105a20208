using System;
using Renrero.Shared.CalendarBeans.Calendars;
using System.Collections;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Allows associating a collection (actually an ArrayList) of appointments with an ICCalendar object.
	/// </summary>
	public class CalendarCache
	{
		/// <summary>
		/// This maps each calendar to an ArrayList of its appointments.
		/// </summary>
		private Hashtable cals;

		/// <summary>
		/// Default class constructor.
		/// </summary>
		public CalendarCache()
		{
			cals = new Hashtable();
		}

		/// <summary>
		/// Adds an ICCalendar object to the cache.
		/// </summary>
		/// <param name="cal">The Object to add to the cache.</param>
		/// <returns>A collection (array list) associated with the ICCalendar object.</returns>
		public ArrayList AddCalendar(ICCalendar cal)
		{
			// A missing calendar gets an empty list, so this method always returns a list and
			// never null.
			ArrayList apps = (ArrayList)cals[cal];
			if(apps == null)
			{
				apps = new ArrayList();
				cals[cal] = apps;
			}

			return apps;
		}

		/// <summary>
		/// Removes an ICCalendar object from the cache.
		/// </summary>
		/// <param name="cal">ICCalendar object to remove.</param>
		public void RemoveCalendar(ICCalendar cal)
		{
			cals.Remove(cal);
		}

		/// <summary>
		/// Adds an Appointment object to the cache.
		/// </summary>
		/// <param name="app">The object to add to the cache.</param>
		public void AddAppointment(Appointment app)
		{
			// The appointment's Calendar is used as the key, so changing an appointment's calendar
			// after it is added leaves it stored under the old key.
			ArrayList apps = (ArrayList)cals[app.Calendar];
			if(apps == null)
			{
				apps = AddCalendar(app.Calendar);
			}

			// Duplicates are ignored, so each appointment appears at most once per calendar.
			if(!apps.Contains(app))
			{
				apps.Add(app);
			}
		}

		/// <summary>
		/// Removes the given Appointment object from the cache.
		/// </summary>
		/// <param name="app">Appointment to remove.</param>
		public void RemoveAppointment(Appointment app)
		{
			ArrayList apps = (ArrayList)cals[app.Calendar];
			// If the calendar is unknown, nothing happens.
			if(apps != null)
			{
				apps.Remove(app);
			}
		}

		/// <summary>
		/// Gets an arraylist of Appointment objects associated with a given ICCalendar object.
		/// </summary>
		/// <param name="cal">The object for which to retrieve associated objects.</param>
		/// <returns>The array of objects associated with the given ICCalendar object.</returns>
		public ArrayList GetAppointments(ICCalendar cal)
		{
			// This adds the calendar to the cache as a side effect when it is missing.
			ArrayList apps = (ArrayList)cals[cal];
			if(apps == null)
			{
				apps = AddCalendar(cal);
			}

			return apps;
		}

		/// <summary>
		/// Clears the cache.
		/// </summary>
		public void Clear()
		{
			cals.Clear();
		}

		/// <summary>
		/// Clears the collection of Appointment objects associated with the given ICCalendar object.
		/// </summary>
		/// <param name="cal">The calendar whose appointments are cleared.</param>
		public void ClearCalendar(ICCalendar cal)
		{
			// Clearing an unknown calendar registers it with an empty list.
			ArrayList apps = AddCalendar(cal);
			apps.Clear();
		}

		/// <summary>
		/// Gets a collection of the ICCalendar objects in the cache.
		/// </summary>
		public ICollection Calendars
		{
			// This is a live view of the hashtable's keys, so it changes as calendars are added or
			// removed.
			get { return cals.Keys; }
		}
	}
}
