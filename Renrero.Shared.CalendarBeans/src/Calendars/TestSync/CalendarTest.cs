/*
 * Runs csUnit tests on one Palm calendar holding one appointment. The tests share that calendar,
 * so the count checks in testLoad and testGetEnumerator rely on testAdd or the saved data having
 * put exactly one appointment in it.
 */
using System;

using csUnit;

using Renrero.Synchronize;
using Renrero.Shared.CalendarBeans.Appointments;

namespace Renrero.Shared.CalendarBeans.Calendars.TestSync
{
	public class CalendarTest
	{
		private ICCalendar cal;
		private ICAppointment app;

		public CalendarTest()
		{
			// The context "palm" becomes the subscribed location, and the calendar's name is the
			// type's enum name.
			cal = new ICCalendar("palm", ICCalendar.Types.Palm.ToString(), ICCalendar.Types.Palm);
			app = new ICAppointment("This is a new appointment", DateTime.Now, DateTime.Now.AddHours(1), false, cal);
		}

		public void testAdd()
		{
			cal.Add(app);
			Assert.True(cal.Appointments.Count == 1);
		}

		public void testSave()
		{
			Assert.True(cal.Save());
		}

		public void testLoad()
		{
			Assert.True(cal.Load());
			Assert.True(cal.Appointments.Count == 1);
		}

		public void testGetEnumerator()
		{
			int count = 0;
			foreach (ISync item in cal)
			{
				if (item != null)
					count++;
			}
			Assert.True(count == 1);
		}
	}
}
